// Stand-in for Office's object model: Word's HTMLDivision (a block of a mail's HTML body).
using NetOffice.StandIn;

namespace NetOffice.WordApi
{
    public class HTMLDivision : COMObject
    {
        public HTMLDivision(COMObject parentObject, object comProxy)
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
