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
        private readonly string _preferredBrowser;

        public WebHelper()
        {
        }

        /// <summary>
        /// Opens addresses in the browser the user chose (its executable), or in the default one
        /// when none is chosen.
        /// </summary>
        public WebHelper(string preferredBrowser)
        {
            _preferredBrowser = preferredBrowser;
        }

        /// <summary>
        /// Hands the address to the system, which opens it in the default browser; false when no
        /// browser could be started (the failure is logged).
        /// </summary>
        public bool OpenUrlInBrowser(string url)
        {
            try
            {
                Process.Start(string.IsNullOrEmpty(_preferredBrowser)
                    ? new ProcessStartInfo(url) { UseShellExecute = true }
                    : new ProcessStartInfo(_preferredBrowser, "\"" + url + "\"") { UseShellExecute = false });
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
