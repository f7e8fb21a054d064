namespace Elvera.Services.Common.Interfaces
{
    /// <summary>
    /// Creates an instance of an IGOSAppletPerformanceTracker for tracking performance metrics of an application
    /// </summary>
    public interface IGOSPerformanceMetricTracker
    {
        /// <summary>
        /// Notify the tracker that the WebView Host is now initializing
        /// </summary>
        void WebViewHostInitializationStarted();

        /// <summary>
        /// The WebView2 Host must notify all applet performance trackers of the initialization status
        /// </summary>
        /// <param name="isError">Was there an error with WebView2 initialization</param>
        void WebViewInitializationFinished(bool isError = false);

        /// <summary>
        /// Create an instance of an applet performance tracker.
        /// This is stored in the GOSPerformanceMetricTracker and must be created before any navigation events can happen in the Services Agent
        /// </summary>
        /// <param name="appletName">Name of the applet that is being run by the performance tracker</param>
        /// <returns>An initialized IGOSAppletPerformanceTracker instance</returns>
        IGOSAppletPerformanceTracker CreateAppletTracker(string appletName);
    }
}
