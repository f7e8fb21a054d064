namespace Elvera.Env.Utils.Clipboards
{
    /// <summary>
    /// Why the HTML read from the clipboard could not be parsed.
    /// </summary>
    public enum HtmlParsingError
    {
    }
}
