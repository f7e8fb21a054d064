/*
 * Declares contracts for reporting web-view host startup events and, through applet trackers
 * created by name from the host tracker, the navigation, load and readiness events of each applet.
 */
namespace Elvera.Services.Common.Interfaces
{
    public interface IGOSMetricsTracker
    {
        void WebViewHostInitializationStarted();

        /// <summary>
        /// isError defaults to false, so a call without arguments reports a successful finish.
        /// </summary>
        void WebViewInitializationFinished(bool isError = false);

        IGOSAppletMetricsTracker CreateAppletTracker(string appletName);
    }

    public interface IGOSAppletMetricsTracker
    {
        string AppletName { get; }

        void AppletNavigationStarting();

        void AppletNavigationBlocked();

        void AppletNavigationPermitted(string requestedLeftPart);

        void AppletDOMLoaded();

        void AppletNavigationEnded(bool isSuccess, int httpStatusCode, string errorStatusText);

        void AppletEntryPoint();

        void StartCommandSentToApplet();

        /// <summary>
        /// As with the host's finish event, omitting isError reports success.
        /// </summary>
        void AppletVisuallyReady(bool isError = false);

        void WebViewProcessFailed(string reason, string processFailedKind, string processDescription);
    }
}
