/*
 * Connects a WPF WebView2 to the GOS message layer in both directions. Outgoing messages are
 * serialized and posted to the page on the web view's dispatcher. Incoming raw messages from the
 * producer made at construction are raised again with this bridge as sender. Dispose detaches from
 * that producer and disposes it.
 */
using System;
using System.Text.Json;
using Elvera.Gos.Sdk;
using Elvera.Desktop.WebView.Move.Transport.Message;
using Microsoft.Web.WebView2.Wpf;

namespace Elvera.Desktop.WebView.Move.Utils
{
    public class WebViewMessagingBridge : IGOSWebViewMessagingBridge, IGOSWebViewRawMessagesProducer, IDisposable
    {
        public WebViewMessagingBridge(WebView2 webView, string name, Func<IGOSWebViewRawMessagesProducer> createWebviewMessagesProducer)
        {
            WebView = webView;
            Name = name;
            // The factory is called once here, and the bridge owns the single producer it returns.
            _webviewMessagesProducer = createWebviewMessagesProducer.Invoke();
            _webviewMessagesProducer.MessageFromWebViewReceived += OnMessageFromWebviewReceived;
        }

        public WebView2 WebView { get; private set; }
        public string Name { get; private set; }

        public event WebViewMessagingBridgeDidReceiveMessage? MessageFromWebViewReceived;

        /// <summary>
        /// Writes the message as JSON in the GOS wire format and posts it to the page on the web
        /// view's thread; the completion reports whether the post went out.
        /// </summary>
        public void PostMessageToWebView(object message, Action<GOSResult<object, Exception>> completionHandler)
        {
            // CoreWebView2 is used on the web view's own thread, and the completion handler runs
            // there too, after this method has returned.
            WebView.Dispatcher.InvokeAsync(() =>
            {
                try
                {
                    var json = JsonSerializer.Serialize(message, GOSJsonSerializerOptions.SystemTextJsonSerializerOptions);
                    // Before the web view core is initialized, CoreWebView2 is null. The resulting
                    // exception is caught below and reported as a failure.
                    WebView.CoreWebView2.PostWebMessageAsJson(json);
                    completionHandler(GOSResult<object, Exception>.Success(GOSNothing.Nothing));
                }
                catch (Exception exception)
                {
                    completionHandler(GOSResult<object, Exception>.Failure(exception));
                }
            });
        }

        public void Dispose()
        {
            if (_webviewMessagesProducer != null)
            {
                _webviewMessagesProducer.MessageFromWebViewReceived -= OnMessageFromWebviewReceived;
                _webviewMessagesProducer.Dispose();
            }
        }

        private void OnMessageFromWebviewReceived(IGOSWebViewRawMessagesProducer bridge, string message)
        {
            // The sender becomes this bridge, not the inner producer.
            MessageFromWebViewReceived?.Invoke(this, message);
        }

        private readonly IGOSWebViewRawMessagesProducer? _webviewMessagesProducer;
    }
}
