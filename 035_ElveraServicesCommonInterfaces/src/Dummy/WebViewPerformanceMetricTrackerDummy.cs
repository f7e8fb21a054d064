/*
 * Provides a do-nothing implementation of the web view metric tracker: every method returns
 * immediately without recording anything, so callers can fire tracking hooks without a real
 * metrics backend.
 */
using System.Diagnostics.CodeAnalysis;

namespace Elvera.Services.Common.Interfaces.Dummy
{
    [ExcludeFromCodeCoverage]
    public class WebViewPerformanceMetricTrackerDummy : IWebViewPerformanceMetricTracker
    {
        public void WebViewInitializationStarted() { }
        public void WebViewInitializationFinished() { }
        public void CheetahWebViewNavigationStarted() { }
        /// <summary>
        /// Both arguments are discarded, so any status code or error text is accepted, including
        /// null.
        /// </summary>
        public void CheetahWebViewNavigationEnded(int httpStatusCode, string errorStatusText) { }
        public void CheetahWebViewStarted() { }
        public void CheetahWebViewVisuallyReady() { }
        public void CheetahWebViewDOMLoaded() { }
        public void WebViewNavigationBlocked() { }
        public void WebViewNavigationPermitted(string requestedLeftPart) { }
    }
}
