/*
 * Adds a messaging bridge to a WPF WebView2, supplying a listener that forwards the page's web
 * messages. The bridge creates the listener through the factory and later disposes it, which
 * removes the listener's handler from the web view.
 */
using System;
using Elvera.Desktop.WebView.Move.Transport.Message;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;

namespace Elvera.Desktop.WebView.Move.Utils
{
    public static class WebViewExtensions
    {
        public static WebViewMessagingBridge AddMessagingBridge(this WebView2 webView, string name)
        {
            // The factory delays creating the listener until the bridge's constructor calls it.
            var messageListenerFactory = new Func<IGOSWebViewRawMessagesProducer>(() => new WebViewMessagesListener(webView));
            return new WebViewMessagingBridge(webView, name, messageListenerFactory);
        }

        class WebViewMessagesListener : IGOSWebViewRawMessagesProducer, IDisposable
        {
            public WebViewMessagesListener(WebView2 webView)
            {
                _webView = webView;
                webView.WebMessageReceived += NotifyMessageReceived;
            }

            public event WebViewMessagingBridgeDidReceiveMessage? MessageFromWebViewReceived;

            public void Dispose()
            {
                if (_webView != null)
                {
                    _webView.WebMessageReceived -= NotifyMessageReceived;
                }
            }

            private void NotifyMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs message)
            {
                // WebMessageAsJson gives the posted value as JSON text, so a posted string arrives
                // with its quotes.
                MessageFromWebViewReceived?.Invoke(this, message.WebMessageAsJson);
            }
            private readonly WebView2 _webView;
        }
    }
}
