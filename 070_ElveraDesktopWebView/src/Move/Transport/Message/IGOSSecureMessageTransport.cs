/*
 * Raises MessageReceived with itself and the raw string, and sends objects, reporting a result or
 * an exception through a completion callback.
 */
using System;
using Elvera.Gos.Sdk;

namespace Elvera.Desktop.WebView.Move.Transport.Message
{
  public delegate void MessageTransportDidReceiveMessage(IGOSSecureMessageTransport transport, string message);

  public interface IGOSSecureMessageTransport
  {
    event MessageTransportDidReceiveMessage MessageReceived;

    void SendMessage(object message, Action<GOSResult<object, Exception>> completionHandler);
  }
}
