/*
 * Wraps an HTML reading failure; the clipboard-locked error derives from it.
 */
namespace Elvera.Env.Utils.Clipboards
{
    public record ReadingClipboardError(HtmlReadingError Error) : FetchingClipboardError;
}
