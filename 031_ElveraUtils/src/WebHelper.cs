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

        /// <summary>
        /// An upgrade hook's link: its query names upHook as its source.
        /// </summary>
        public static bool IsUpHookUrl(string url) =>
            Uri.TryCreate(url, UriKind.Absolute, out var uri) && HasQueryParameter(uri, "utm_source=upHook");

        /// <summary>
        /// A link into the purchase flow: the plans page.
        /// </summary>
        public static bool IsPurchaseFlowUrl(string url) =>
            Uri.TryCreate(url, UriKind.Absolute, out var uri) && uri.AbsolutePath.TrimEnd('/').EndsWith("/plans", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The link with the signed-in user's id added to its query; an anonymous user's is left as it is.
        /// </summary>
        public static string GetUrlWithUid(string url, bool isAnonymous, string userId)
        {
            if (isAnonymous || string.IsNullOrEmpty(userId))
            {
                return url;
            }

            return url + (url.Contains("?") ? "&" : "?") + "uid=" + Uri.EscapeDataString(userId);
        }

        private static bool HasQueryParameter(Uri uri, string parameter) =>
            Array.Exists(uri.Query.TrimStart('?').Split('&'), pair => string.Equals(pair, parameter, StringComparison.OrdinalIgnoreCase));
    }
}
