using System.Collections.Generic;
using System.Windows;
using Elvera.Common.Batteries.Events;
using Range = Elvera.Common.Data.Range;

namespace Elvera.Desktop.Main.Controllers.OverlayMode
{
    /// <summary>
    /// Where the attached field's highlights stand on the screen, by the id of what highlights
    /// them (an alert, a touch typist range).
    /// </summary>
    public interface IHighlightsProvider
    {
        IReadOnlyDictionary<string, IEnumerable<HighlightDetails>> Highlights { get; }

        event Event HighlightsChanged;

        /// <summary>
        /// The part of the field shown on the screen.
        /// </summary>
        Rect VisibleBounds { get; }

        /// <summary>
        /// The part of the field's text shown on the screen.
        /// </summary>
        Range VisibleRange { get; }
    }
}
