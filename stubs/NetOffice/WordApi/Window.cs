// Stand-in for Office's object model: Word's Window, over a NetOffice.StandIn.WordWin.
using System;
using NetOffice.StandIn;
using NetOffice.WordApi.Enums;

namespace NetOffice.WordApi
{
    /// <summary>A document window; its position and size are in points, GetPoint and RangeFromPoint in screen pixels.</summary>
    public class Window : COMObject
    {
        /// <summary>Word's creator code ('MSWD').</summary>
        internal const int WordCreator = 1297307460;

        public Window(COMObject parentObject, object comProxy)
            : base(parentObject, comProxy)
        {
        }

        public Window(COMObject replacedObject)
            : base(replacedObject)
        {
        }

        private WordWin Win => Proxy<WordWin>("Window");

        public Application Application => new Application(this, Win.Document.Host);

        public Document Document => new Document(this, Win.Document);

        public Selection Selection => new Selection(this, Win.Selection);

        public bool Active => Win.Active;

        public string Caption => Win.Caption;

        public int Hwnd => Win.Hwnd;

        public int Left => Win.Left;

        public int Top => Win.Top;

        public int Width => Win.Width;

        public int Height => Win.Height;

        public int UsableWidth => (int)Win.UsableWidth;

        public int UsableHeight => (int)Win.UsableHeight;

        public bool Visible => true;

        public int Creator => WordCreator;

        public WdWindowType Type => WdWindowType.wdWindowDocument;

        public Pane ActivePane => new Pane(this, Win);

        public View View => new View(this, Win);

        /// <summary>The screen rectangle (pixels) of a range of this window's document.</summary>
        public void GetPoint(out int screenPixelsLeft, out int screenPixelsTop, out int screenPixelsWidth, out int screenPixelsHeight, object obj)
        {
            var span = (obj as Range ?? throw new ArgumentException("A range is expected.", nameof(obj))).Span;
            Win.GetPoint(span.Start, span.End, out screenPixelsLeft, out screenPixelsTop, out screenPixelsWidth, out screenPixelsHeight);
        }

        /// <summary>An empty range at the text under a screen point (pixels), or null off the text.</summary>
        public object RangeFromPoint(int x, int y)
        {
            var win = Win;
            var position = win.PositionFromPoint(x, y);
            return position < 0 ? null : new Range(this, win.Document.NewSpan(position, position));
        }

        /// <summary>Scrolls by lines: down, then up (sideways scrolling has no effect here).</summary>
        public void SmallScroll(object down = null, object up = null, object toRight = null, object toLeft = null)
        {
            Win.Scroll(Lines(down) - Lines(up));
        }

        private static int Lines(object count) =>
            count == null || count == System.Type.Missing ? 0 : Convert.ToInt32(count);
    }
}
