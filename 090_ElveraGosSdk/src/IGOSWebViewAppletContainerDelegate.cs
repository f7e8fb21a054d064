using Elvera.Desktop.WebView.Move.Container.Webview;

namespace Elvera.Gos.Sdk
{
    /// <summary>
    /// The <code>IGOSWebViewAppletContainerDelegate</code> interface enables one-way communication
    /// from a <code>GOSWebViewAppletContainer</code> instance to a component that
    /// owns it.
    /// </summary>
    public interface IGOSWebViewAppletContainerDelegate
    {
        /// <summary>
        /// Indicates that a container began loading its web content after receiving a call make
        /// this so.
        /// </summary>
        /// <param name="container">The container issuing the delegate callback.</param>
        void AppletContainerDidStartNavigation(GOSWebViewAppletContainer container);

        /// <summary>
        /// Indicates whether a container finished loading its web content without encountering an
        /// error.
        /// </summary>
        /// <param name="container">The container issuing the delegate callback.</param>
        /// <param name="error">
        /// If the container loaded its web content successfully, this value will be null; otherwise,
        /// it indicates the problem, which may be for an entire navigation operation or merely a
        /// portion of a page.
        /// </param>
        void AppletContainerDidFinishNavigation(GOSWebViewAppletContainer container, System.Exception error);

        /// <summary>
        /// Reports a failure outside a navigation result; error carries the cause.
        /// </summary>
        void AppletContainerDidFail(GOSWebViewAppletContainer container, System.Exception error);
    }
}
