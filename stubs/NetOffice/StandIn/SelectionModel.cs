// Stand-in for Office's object model: the selection of an in-memory Word window.
namespace NetOffice.StandIn
{
    /// <summary>The selection (or insertion point) of one window; typing replaces it.</summary>
    internal sealed class SelectionModel
    {
        internal SelectionModel(WordWin window)
        {
            Window = window;
            Span = window.Document.NewSpan(0, 0);
        }

        public WordWin Window { get; }

        public Span Span { get; }

        public void SetRange(int start, int end)
        {
            var doc = Window.Document;
            start = doc.Clamp(start);
            end = doc.Clamp(end);
            Span.Start = System.Math.Min(start, end);
            Span.End = System.Math.Max(start, end);
        }

        /// <summary>Replaces the selection with text and leaves the insertion point after it.</summary>
        public void TypeText(string text)
        {
            Window.Document.Replace(Span.Start, Span.End, text, Span);
            Span.Start = Span.End;
        }

        /// <summary>Deletes the selection, or the character before the insertion point.</summary>
        public void TypeBackspace()
        {
            if (Span.Collapsed)
            {
                if (Span.Start > 0)
                {
                    Window.Document.Replace(Span.Start - 1, Span.Start, string.Empty, Span);
                }

                return;
            }

            Window.Document.Replace(Span.Start, Span.End, string.Empty, Span);
        }
    }
}
