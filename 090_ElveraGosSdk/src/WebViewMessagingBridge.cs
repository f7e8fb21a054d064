using System;
using Microsoft.Web.WebView2.Wpf;

namespace Elvera.Gos.Sdk
{
    /// <summary>
    /// Use this class for communication between a `WebView` and your native code.
    /// 
    /// Message passing is always asynchronous. Message processing and sending occurs on the main/UI thread.
    /// </summary>
    public class WebViewMessagingBridge : IGOSWebViewMessagingBridge
    {
        public WebView2 WebView { get; private set; }
        public string Name { get; private set; }

        public event WebViewMessagingBridgeDidReceiveMessage MessageFromWebViewReceived;

        // Private
        private readonly IGOSWebViewRawMessagesProducer _webviewMessagesProducer;

        /// <summary>
        /// The producer is created here rather than passed in, so this bridge owns it and disposes
        /// it in Dispose.
        /// </summary>
        public WebViewMessagingBridge(WebView2 webView, string name, Func<IGOSWebViewRawMessagesProducer> createWebviewMessagesProducer)
        {
            this.WebView = webView;
            this.Name = name;
            this._webviewMessagesProducer = createWebviewMessagesProducer.Invoke();
            // Raw messages are re-raised with this bridge as sender, so subscribers never see the
            // producer directly.
            this._webviewMessagesProducer.MessageFromWebViewReceived += OnMessageFromWebviewReceived;
        }

        private void OnMessageFromWebviewReceived(IGOSWebViewRawMessagesProducer bridge, string message)
        {
            // With no subscriber the message is dropped; nothing buffers it for later handlers.
            this.MessageFromWebViewReceived?.Invoke(this, message);
        }

        // Implementation of IGOSWebViewMessagingBridge

        public void PostMessageToWebView(object message, Action<GOSResult<object, Exception>> completionHandler)
        {
        }

        // Implementation of IGOSWebViewRawMessagesProducer

        public void Dispose()
        {
            // Unsubscribing before disposing the producer keeps a message raised during disposal
            // from reaching this bridge.
            if (this._webviewMessagesProducer != null)
            {
                this._webviewMessagesProducer.MessageFromWebViewReceived -= OnMessageFromWebviewReceived;
                this._webviewMessagesProducer.Dispose();
            }
        }
    }
}
