/*
 * Reports a clipboard locked by another window as a read error with a fixed reading-error value.
 */
namespace Elvera.Env.Utils.Clipboards
{
    public record ClipboardLockedError(string LockingWindow) : ReadingClipboardError(
        HtmlReadingError.ClipboardLockedByOtherProcessError);
}
