/*
 * Abstract error base whose static factories build read, parse or clipboard-locked error records,
 * each returned as the base type.
 */
namespace Elvera.Env.Utils.Clipboards
{
    public abstract record FetchingClipboardError
    {
        public static FetchingClipboardError CreateReadError(HtmlReadingError error) =>
            new ReadingClipboardError(error);

        public static FetchingClipboardError CreateParseError(HtmlParsingError error) =>
            new ParsingClipboardError(error);

        /// <summary>
        /// The locked case also derives from ReadingClipboardError, so code matching read errors
        /// catches it too.
        /// </summary>
        public static FetchingClipboardError CreateClipboardLockedError(string lockingWindow) =>
            new ClipboardLockedError(lockingWindow);
    }
}
