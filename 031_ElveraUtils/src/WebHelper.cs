using System;
using System.Diagnostics;
using Elvera.Common.Logging;

namespace Elvera.Utils
{
    /// <summary>
    /// Opens web pages in the user's browser.
    /// </summary>
    public class WebHelper : IWebHelper
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<WebHelper>();

        /// <summary>
        /// Hands the address to the system, which opens it in the default browser; false when no
        /// browser could be started (the failure is logged).
        /// </summary>
        public bool OpenUrlInBrowser(string url)
        {
            try
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                return true;
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "Unable to open the browser");
                return false;
            }
        }

        public bool OpenUriInBrowser(Uri uri) => OpenUrlInBrowser(uri.AbsoluteUri);
    }
}
