/*
 * Declares the callbacks that web view code invokes to report initialization, navigation,
 * rendering and navigation-filtering events to a metrics tracker; the attribute requests Singleton
 * lifetime for implementations.
 */
using JetBrains.Annotations;
using System.Diagnostics.CodeAnalysis;

namespace Elvera.Services.Common.Interfaces
{
    [PublicAPI]
    [InterfaceLifetime(Lifetime.Singleton)]
    public interface IWebViewPerformanceMetricTracker
    {
        void WebViewInitializationStarted();
        void WebViewInitializationFinished();
        void CheetahWebViewNavigationStarted();
        /// <summary>
        /// Implementations receive the HTTP status code and error text with the navigation-ended
        /// event.
        /// </summary>
        void CheetahWebViewNavigationEnded(int httpStatusCode, string errorStatusText);
        void CheetahWebViewStarted();
        void CheetahWebViewVisuallyReady();
        void CheetahWebViewDOMLoaded();
        void WebViewNavigationBlocked();
        void WebViewNavigationPermitted(string requestedLeftPart);
    }
}
