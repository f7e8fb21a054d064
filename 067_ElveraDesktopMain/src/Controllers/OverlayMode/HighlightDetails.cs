using System.Collections.Generic;
using System.Windows;
using Elvera.Domain.TextChecking.Editor;

namespace Elvera.Desktop.Main.Controllers.OverlayMode
{
    /// <summary>
    /// One highlighted range of the attached field: what highlights it, and its rectangles on the
    /// screen.
    /// </summary>
    public sealed class HighlightDetails
    {
        public HighlightDetails(RangeSource rangeSource, IReadOnlyList<Rect> rects)
        {
            RangeSource = rangeSource;
            Rects = rects;
        }

        public RangeSource RangeSource { get; }

        public IReadOnlyList<Rect> Rects { get; }
    }
}
