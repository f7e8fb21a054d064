// Stand-in for Office's object model: Word's Hyperlink.
using NetOffice.StandIn;

namespace NetOffice.WordApi
{
    public class Hyperlink : COMObject
    {
        public Hyperlink(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        private HyperlinkModel Model => Proxy<HyperlinkModel>("Hyperlink");

        public Range Range => new Range(this, Model.Span.Doc.NewSpan(Model.Span.Start, Model.Span.End));

        public string TextToDisplay
        {
            get => Model.TextToDisplay;
            set => Model.TextToDisplay = value;
        }
    }
}
