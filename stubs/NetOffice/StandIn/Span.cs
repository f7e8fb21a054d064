// Stand-in for Office's object model: a live span of an in-memory Word document.
namespace NetOffice.StandIn
{
    /// <summary>
    /// Start and end of a range in a document's main story. The document moves every live span as
    /// its text is edited, as Word moves its ranges.
    /// </summary>
    internal sealed class Span
    {
        internal Span(WordDoc doc, int start, int end)
        {
            Doc = doc;
            Start = start;
            End = end;
        }

        public WordDoc Doc { get; }

        public int Start { get; set; }

        public int End { get; set; }

        public bool Collapsed => Start == End;
    }
}
