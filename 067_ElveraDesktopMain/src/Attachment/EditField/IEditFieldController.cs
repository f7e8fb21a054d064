using System;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Data;
using Elvera.Domain.TextChecking.Editor;
using LanguageExt;

namespace Elvera.Desktop.Attachment.EditField
{
    /// <summary>
    /// Reads and edits the text of the other application's field the app is attached to.
    /// </summary>
    public interface IEditFieldController : IDisposable
    {
        IEditFieldText Text { get; }

        /// <summary>
        /// The selection, or the caret as an empty range; None when the field shows none.
        /// </summary>
        Option<Range> Selection { get; }

        event Event SelectionChanged;

        /// <summary>
        /// Replaces the range of the field's text; false when the field's text no longer has it or
        /// refuses the edit. The change that follows is marked as the origin's (default: the user's).
        /// </summary>
        bool Replace(Range range, string replacement, TextChangeOrigin origin = null);

        /// <summary>
        /// Selects the range of the field's text (an empty range puts the caret); false when the
        /// field cannot.
        /// </summary>
        bool Select(Range range);

        /// <summary>
        /// The field's bounds on the screen.
        /// </summary>
        System.Windows.Rect Bounds { get; }

        /// <summary>
        /// The screen rectangles of the range's text, one per line it spans.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<System.Windows.Rect> GetTextBounds(Range range);
    }
}
