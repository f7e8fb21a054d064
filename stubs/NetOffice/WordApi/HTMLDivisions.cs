// Stand-in for Office's object model: Word's HTMLDivisions, the HTML divisions in a range.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NetOffice.StandIn;

namespace NetOffice.WordApi
{
    public class HTMLDivisions : COMObject, IEnumerable<HTMLDivision>
    {
        public HTMLDivisions(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        private List<Span> Items
        {
            get
            {
                var span = Proxy<Span>("HTMLDivisions");
                return span.Doc.HtmlDivisions.Where(d => d.Start < span.End && span.Start < d.End).ToList();
            }
        }

        public int Count => Items.Count;

        public IEnumerator<HTMLDivision> GetEnumerator() =>
            Items.Select(d => new HTMLDivision(this, d)).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
