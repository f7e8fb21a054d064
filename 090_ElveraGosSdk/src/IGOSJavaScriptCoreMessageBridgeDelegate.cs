using Elvera.Desktop.WebView.Move.Transport.Message;

namespace Elvera.Gos.Sdk
{
    /// <summary>
    /// The <code>IGOSJavaScriptCoreMessageBridgeDelegate</code> collaborates with an
    /// <code>GOSJavaScriptCoreMessageBridge</code> instance to receive messages posted by a
    /// JavaScriptCore instance when it changes the value of a property on an exported object.
    /// </summary>
    public interface IGOSJavaScriptCoreMessageBridgeDelegate
    {
        /// <summary>
        /// Sent when a bridge receives a message.
        /// </summary>
        /// <param name="bridge">The bridge object informing the delegate of this event.</param>
        /// <param name="message">The message content.</param>
        void Bridge(GOSJavaScriptCoreMessageBridge bridge, object message);
    }
}
