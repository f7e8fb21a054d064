// Stand-in for Office's object model: what Word's Words and Characters collections share.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NetOffice.StandIn;

namespace NetOffice.WordApi
{
    /// <summary>A 1-based collection of ranges, each a word or a character of a document.</summary>
    public abstract class RangeCollection : COMObject, IEnumerable<Range>
    {
        protected RangeCollection(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        private RangeList List => Proxy<RangeList>("Item");

        public int Count => List.Bounds.Count;

        public Range First => Item(0);

        public Range Last => Item(Count - 1);

        public IEnumerator<Range> GetEnumerator() =>
            Enumerable.Range(0, Count).Select(Item).GetEnumerator();

        private Range Item(int index)
        {
            var list = List;
            var (start, end) = list.Bounds[index];
            return new Range(this, list.Doc.NewSpan(start, end));
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
