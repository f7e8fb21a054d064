using Elvera.Desktop.WebView.Move.Transport.Message;

namespace Elvera.Gos.Sdk
{
    /// <summary>
    /// The <code>IWebViewMessagingBridgeDelegate</code> interface enables one-way communication
    /// from a <code>WebViewMessagingBridge</code> instance to the delegate object.
    /// </summary>
    public interface IWebViewMessagingBridgeDelegate
    {
        /// <summary>
        /// Sent when a bridge receives a message.
        /// </summary>
        /// <param name="bridge">The bridge object informing the delegate of this event.</param>
        /// <param name="message">The message content.</param>
        void WebViewMessagingBridgeDidReceiveMessage(IGOSWebViewMessagingBridge bridge, string message);
    }
}
