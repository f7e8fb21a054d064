namespace Elvera.Env.Utils.Clipboards
{
    /// <summary>
    /// Why the HTML on the clipboard could not be read.
    /// </summary>
    public enum HtmlReadingError
    {
        ClipboardLockedByOtherProcessError,
    }
}
