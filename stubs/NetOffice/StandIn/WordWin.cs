// Stand-in for Office's object model: a window of an in-memory Word document, with its selection,
// its place on the screen, its scrolling and a plain layout of the text in it.
using System;
using System.Collections.Generic;

namespace NetOffice.StandIn
{
    /// <summary>
    /// A document window. Its geometry is in points, as Word's. The text is laid out in lines at
    /// half the font size a character and 1.2 times the font size a line, wrapped at spaces within
    /// the width between the margins; the window shows the lines from its first visible one on.
    /// </summary>
    public sealed class WordWin
    {
        /// <summary>Points from the window's top to the text (ribbon and ruler).</summary>
        internal const float TextTop = 96f;

        /// <summary>Points from the window's left to the text, and from the text to its right.</summary>
        internal const float Margin = 72f;

        internal WordWin(WordDoc doc)
        {
            Document = doc;
            Selection = new SelectionModel(this);
        }

        public WordDoc Document { get; }

        public int Left { get; internal set; }

        public int Top { get; internal set; }

        public int Width { get; internal set; } = 720;

        public int Height { get; internal set; } = 540;

        /// <summary>A native window that a host program lends this window, or 0.</summary>
        public int Hwnd { get; set; }

        public int ZoomPercentage { get; set; } = 100;

        public bool Active => Document.Host.ActiveWindow == this;

        public string Caption => Document.Name;

        public int SelectionStart => Selection.Span.Start;

        public int SelectionEnd => Selection.Span.End;

        internal SelectionModel Selection { get; }

        internal int FirstVisibleLine { get; private set; }

        internal float UsableWidth => Width;

        internal float UsableHeight => Math.Max(0, Height - TextTop);

        private float Scale => ZoomPercentage / 100f;

        internal void Scroll(int lines)
        {
            FirstVisibleLine = Math.Max(0, Math.Min(FirstVisibleLine + lines, Layout().Count - 1));
        }

        /// <summary>The screen rectangle of the text between start and end, in pixels.</summary>
        internal void GetPoint(int start, int end, out int left, out int top, out int width, out int height)
        {
            var lines = Layout();
            float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
            foreach (var line in lines)
            {
                var from = Math.Max(start, line.Start);
                var to = Math.Min(end, line.End);
                var touches = from < to || (start == end && start >= line.Start && (start < line.End || line == lines[lines.Count - 1]));
                if (!touches)
                {
                    continue;
                }

                x0 = Math.Min(x0, XOf(line, from));
                x1 = Math.Max(x1, XOf(line, to));
                y0 = Math.Min(y0, line.Y);
                y1 = Math.Max(y1, line.Y + line.Height);
            }

            var firstY = lines[Math.Min(FirstVisibleLine, lines.Count - 1)].Y;
            left = Pixels(Left + Margin + x0 * Scale);
            top = Pixels(Top + TextTop + (y0 - firstY) * Scale);
            width = Pixels((x1 - x0) * Scale);
            height = Pixels((y1 - y0) * Scale);
        }

        /// <summary>
        /// The position under a screen point (in pixels), or -1 when the point is not over the
        /// window's text area.
        /// </summary>
        internal int PositionFromPoint(int x, int y)
        {
            var xPt = WordHost.PixelsToPoints(x);
            var yPt = WordHost.PixelsToPoints(y);
            if (xPt < Left || xPt >= Left + Width || yPt < Top + TextTop || yPt >= Top + Height)
            {
                return -1;
            }

            var lines = Layout();
            var docY = (yPt - Top - TextTop) / Scale + lines[Math.Min(FirstVisibleLine, lines.Count - 1)].Y;
            var line = lines.Find(l => docY < l.Y + l.Height) ?? lines[lines.Count - 1];
            var docX = (xPt - Left - Margin) / Scale;
            var text = Document.Text;
            for (var i = line.Start; i < line.End; i++)
            {
                if (text[i] == '\r' || docX < XOf(line, i + 1))
                {
                    return i;
                }
            }

            return line.End;
        }

        internal List<Line> Layout()
        {
            var text = Document.Text;
            var textWidth = Math.Max(Margin, Width - 2 * Margin) / Scale;
            var lines = new List<Line>();
            float y = 0;
            var i = 0;
            while (i < text.Length)
            {
                float x = 0, height = 0;
                var lastBreak = -1;
                var j = i;
                while (j < text.Length)
                {
                    var size = Document.SizeAt(j);
                    if (text[j] == '\r')
                    {
                        height = Math.Max(height, size * 1.2f);
                        j++;
                        break;
                    }

                    var w = size * 0.5f;
                    if (x + w > textWidth && j > i)
                    {
                        if (lastBreak > i)
                        {
                            j = lastBreak;
                        }

                        break;
                    }

                    x += w;
                    height = Math.Max(height, size * 1.2f);
                    if (text[j] == ' ')
                    {
                        lastBreak = j + 1;
                    }

                    j++;
                }

                lines.Add(new Line(i, j, y, height));
                y += height;
                i = j;
            }

            return lines;
        }

        private float XOf(Line line, int position)
        {
            float x = 0;
            for (var i = line.Start; i < Math.Min(position, line.End); i++)
            {
                x += Document.SizeAt(i) * 0.5f;
            }

            return x;
        }

        private static int Pixels(float points) => (int)Math.Round(WordHost.PointsToPixels(points));

        internal sealed class Line
        {
            public Line(int start, int end, float y, float height)
            {
                Start = start;
                End = end;
                Y = y;
                Height = height;
            }

            public int Start { get; }

            public int End { get; }

            public float Y { get; }

            public float Height { get; }
        }
    }
}
