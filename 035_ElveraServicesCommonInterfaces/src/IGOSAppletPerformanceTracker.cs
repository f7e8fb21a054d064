using System.Collections.Generic;

namespace Elvera.Services.Common.Interfaces
{
    /// <summary>
    /// Tracks per-applet performance metrics and creates a high level summary as a GSP message
    /// </summary>
    public interface IGOSAppletPerformanceTracker
    {
        /// <summary>
        /// The name of the applet that is being tracked by this applet performance tracker instance
        /// </summary>
        string AppletName { get; }

        /// <summary>
        /// Notify the tracker that navigation has started for a specific applet
        /// </summary>
        void AppletNavigationStarting();

        /// <summary>
        /// Notify the tracker that a navigation event was forbidden by the White List
        /// </summary>
        void AppletNavigationBlocked();

        /// <summary>
        /// Notify the tracker that a navigation event has been allowed by the White List
        /// </summary>
        /// <param name="requestedLeftPart">Notify the tracker of the serialized URI of the navigation event that is allowed</param>
        void AppletNavigationPermitted(string requestedLeftPart);

        /// <summary>
        /// Notify the tracker that the DOM is loaded for an applet by the WebView
        /// </summary>
        void AppletDOMLoaded();

        /// <summary>
        /// Notify the tracker that the navigation has ended.
        /// </summary>
        /// <param name="isSuccess">Did the WebView report a CoreWebView2NavigationCompletedEventArgs.IsSuccess</param>
        /// <param name="httpStatusCode">Associated HTTP status code as passed in by CoreWebView2NavigationCompletedEventArgs.HttpStatusCode</param>
        /// <param name="errorStatusText">Associated error status as passed in by CoreWebView2NavigationCompletedEventArgs.WebErrorStatus. For the C++ added OTHER value, this will be the first argument of GOS_RecordNavigationCompleted or if missing, the WebView2Error.ErrorMessage</param>
        void AppletNavigationEnded(bool isSuccess, int httpStatusCode, string errorStatusText);

        /// <summary>
        /// Record the entry point of a page. Calling this is typically done inside a GOSEntryPoints.js file after the root element in the Shadow DOM has been added.
        /// Notify the tracker that an applet has rendered to the point of being visible to the user, calling this should also result in recording AppletVisuallyReady()
        /// </summary>
        void AppletEntryPoint();

        /// <summary>
        /// Notify the tracker that the WebView has sent a #StartCommands command to the applet
        /// </summary>
        void StartCommandSentToApplet();

        /// <summary>
        /// Notify the tracker that the applet is visually ready and ready for user interactions
        /// When isError is set to true, this represents the state of a fatal error on the page in which the user cannot proceed any further
        /// </summary>
        /// <param name="isError">Is this representing an error state</param>
        void AppletVisuallyReady(bool isError = false);
    }
}
