/*
 * Adapts a GOSRPCTransport to IGOSMessageHandler by passing each action, payload and completion
 * handler straight to the transport's SendMessage.
 */
using System;

namespace Elvera.Gos.Sdk
{
    public class GOSRPCMessageHandler: IGOSMessageHandler
    {
        private GOSRPCTransport RpcTransport { get; }
        
        public GOSRPCMessageHandler(GOSRPCTransport rpcTransport)
        {
            RpcTransport = rpcTransport;
        }

        public void SendMessage(
            string action, 
            object payload, 
            Action<GOSResult<object, Exception>> completionHandler)
        {
            RpcTransport.SendMessage(action, payload, completionHandler);
        }
    }
}
