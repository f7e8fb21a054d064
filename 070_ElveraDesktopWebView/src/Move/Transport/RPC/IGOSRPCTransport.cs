/*
 * RPC transport that raises an event for incoming messages and sends an action with a payload,
 * completing through a result callback.
 */
using System;
using Elvera.Gos.Sdk;

namespace Elvera.Desktop.WebView.Move.Transport.RPC
{
  public interface IGOSRPCTransport
  {
    event EventHandler<GOSRPCMessageReceivedEventArgs> MessageReceived;

    void SendMessage(string action, object payload, Action<GOSResult<object, Exception>> completionHandler);
  }
}
