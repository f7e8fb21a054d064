// Stand-in for Office's object model: a hyperlink in an in-memory Word document.
namespace NetOffice.StandIn
{
    internal sealed class HyperlinkModel
    {
        internal HyperlinkModel(Span span, string address)
        {
            Span = span;
            Address = address;
        }

        public Span Span { get; }

        public string Address { get; }

        /// <summary>The link's text in the document; setting it replaces that text.</summary>
        public string TextToDisplay
        {
            get => Span.Doc.TextOf(Span.Start, Span.End);
            set => Span.Doc.Replace(Span.Start, Span.End, value, Span);
        }
    }
}
