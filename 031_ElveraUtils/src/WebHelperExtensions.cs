using System;

namespace Elvera.Utils
{
    public static class WebHelperExtensions
    {
        /// <summary>
        /// Opens the address in the browser; false when no browser could be started.
        /// </summary>
        public static bool OpenUriInBrowser(this IWebHelper webHelper, Uri uri) => webHelper.OpenUrlInBrowser(uri.AbsoluteUri);
    }
}
