// Stand-in for Office's object model: Word's Paragraphs, the paragraphs of a range or document.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NetOffice.StandIn;

namespace NetOffice.WordApi
{
    /// <summary>The paragraphs that share text with a range, 1-based, read as the text is now.</summary>
    public class Paragraphs : COMObject, IEnumerable<Paragraph>
    {
        public Paragraphs(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        private RangeList List
        {
            get
            {
                var span = Proxy<Span>("Paragraphs");
                return RangeList.Intersecting(span.Doc, span.Doc.ParagraphBounds(), span);
            }
        }

        public int Count => List.Bounds.Count;

        public Paragraph First
        {
            get
            {
                var list = List;
                return new Paragraph(this, list.Doc.NewSpan(list.Bounds[0].Start, list.Bounds[0].End));
            }
        }

        public IEnumerator<Paragraph> GetEnumerator()
        {
            var list = List;
            return list.Bounds.Select(b => new Paragraph(this, list.Doc.NewSpan(b.Start, b.End))).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
