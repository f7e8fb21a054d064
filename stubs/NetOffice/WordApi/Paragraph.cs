// Stand-in for Office's object model: Word's Paragraph.
using NetOffice.StandIn;

namespace NetOffice.WordApi
{
    public class Paragraph : COMObject
    {
        public Paragraph(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        private Span Span => Proxy<Span>("Paragraph");

        /// <summary>The paragraph's text, its mark included.</summary>
        public Range Range => new Range(this, Span.Doc.NewSpan(Span.Start, Span.End));

        public ParagraphFormat Format => new ParagraphFormat(this, Span.Doc.ParagraphFormat);
    }
}
