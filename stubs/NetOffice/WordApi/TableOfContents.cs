// Stand-in for Office's object model: Word's TableOfContents.
using NetOffice.StandIn;

namespace NetOffice.WordApi
{
    public class TableOfContents : COMObject
    {
        public TableOfContents(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        public Range Range
        {
            get
            {
                var span = Proxy<Span>("Range");
                return new Range(this, span.Doc.NewSpan(span.Start, span.End));
            }
        }
    }
}
