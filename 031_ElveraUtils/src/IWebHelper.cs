namespace Elvera.Utils
{
    /// <summary>
    /// Opens web pages in the user's browser.
    /// </summary>
    public interface IWebHelper
    {
        /// <summary>
        /// False when no browser could be started.
        /// </summary>
        bool OpenUrlInBrowser(string url);
    }
}
