/*
 * Picks which card the hint converter shows; unmatched values act like OneNote.
 */
namespace Elvera.UI.Classic.LongForm.ViewModels {
    public enum TextPartiallyActualizedHintType {
        OneNote,
        Word
    }
}
