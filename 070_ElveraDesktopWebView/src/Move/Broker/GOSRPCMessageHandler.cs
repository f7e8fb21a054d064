using System;
using Elvera.Gos.Sdk;
using Elvera.Desktop.WebView.Move.Transport.RPC;

namespace Elvera.Desktop.WebView.Move.Broker
{
    /// <summary>
    /// Message handler implementation for Gos RPC communication.
    /// </summary>
    public class GOSRPCMessageHandler : IGOSMessageHandler
    {
        /// <summary>
        /// Gets a instance of <see cref="IGOSRPCTransport"/> implementation under the hood.
        /// </summary>
        private IGOSRPCTransport RpcTransport { get; }

        /// <summary>
        /// Creates a new instance of <see cref="GOSRPCMessageHandler"/>.
        /// </summary>
        /// <param name="rpcTransport">Rpc transport for the messages handling.</param>
        public GOSRPCMessageHandler(IGOSRPCTransport rpcTransport)
        {
            // Adapts the RPC transport to IGOSMessageHandler so it can be registered in a broker
            // or wrapped by GOSAppletClient.
            RpcTransport = rpcTransport;
        }

        /// <summary>
        /// Sends a message with the specified name and payload,
        /// and invokes a completion handler upon receiving a response.
        /// </summary>
        /// <param name="action">Message action to be sent.</param>
        /// <param name="payload">Message payload to be sent.</param>
        /// <param name="completionHandler">Completion handler block to be invoked when the response is received.</param>
        public void SendMessage(string action, object payload, Action<GOSResult<object, Exception>> completionHandler)
        {
            // Adds no threading or error handling of its own; when and where completionHandler
            // runs is decided by the transport.
            RpcTransport.SendMessage(action, payload, completionHandler);
        }
    }
}
