/*
 * Attaches a WebViewMessagingBridge to a WPF WebView2 and gives it a private listener on the
 * control's WebMessageReceived event as its source of raw messages. The listener passes each
 * incoming web message on as JSON text and unsubscribes from the event when it is disposed.
 */
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;

namespace Elvera.Gos.Sdk
{
    public static class WebViewExtensions
    {
        public static WebViewMessagingBridge AddMessagingBridge(this WebView2 webView, string name)
        {
            // The listener is built through a factory, so the bridge owns it and disposes it along
            // with itself.
            return new WebViewMessagingBridge(webView, name, () => new WebViewMessagesListener(webView));
        }

        private class WebViewMessagesListener : IGOSWebViewRawMessagesProducer
        {
            // Protocol implementation

            private readonly WebView2 _webView;

            public WebViewMessagesListener(WebView2 webView)
            {
                this._webView = webView;
                webView.WebMessageReceived += NotifyMessageReceived;
            }

            public event WebViewMessagingBridgeDidReceiveMessage MessageFromWebViewReceived;

            private void NotifyMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs message)
            {
                // WebMessageAsJson gives the message as JSON, so a plain string posted by the page
                // arrives here wrapped in quotes.
                this.MessageFromWebViewReceived?.Invoke(this, message.WebMessageAsJson);
            }

            public void Dispose()
            {
                if (this._webView != null)
                {
                    this._webView.WebMessageReceived -= NotifyMessageReceived;
                }
            }
        }
    }
}
