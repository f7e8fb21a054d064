/*
 * Wraps an HTML parsing failure as a clipboard fetch error.
 */
namespace Elvera.Env.Utils.Clipboards
{
    public record ParsingClipboardError(HtmlParsingError Error) : FetchingClipboardError;
}
