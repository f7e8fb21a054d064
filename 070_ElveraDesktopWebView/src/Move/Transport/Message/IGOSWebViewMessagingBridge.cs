/*
 * Splits a disposable source of raw web-view message strings from a bridge that also posts objects
 * to the web view, reporting a result or an exception through a completion callback.
 */
using System;
using Elvera.Gos.Sdk;

namespace Elvera.Desktop.WebView.Move.Transport.Message
{
  public delegate void WebViewMessagingBridgeDidReceiveMessage(IGOSWebViewRawMessagesProducer bridge, string message);

  public interface IGOSWebViewRawMessagesProducer : IDisposable
  {
    event WebViewMessagingBridgeDidReceiveMessage MessageFromWebViewReceived;
  }

  public interface IGOSWebViewMessagingBridge : IGOSWebViewRawMessagesProducer
  {
    void PostMessageToWebView(object message, Action<GOSResult<object, Exception>> completionHandler);
  }
}
