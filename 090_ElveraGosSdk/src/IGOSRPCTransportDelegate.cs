/*
 * Delivers an RPC transport's incoming action and payload, with a completion handler for returning
 * a result or an exception.
 */
using System;
using Elvera.Desktop.WebView.Move.Transport.RPC;

namespace Elvera.Gos.Sdk
{
    public interface IGOSRPCTransportDelegate
    {
        void MessageTransportDidReceive(GOSRPCTransport transport, string action, object payload, Action<GOSResult<object, Exception>> completionHandler);
    }
}
