/*
 * Exposes print and messaging calls to a JavaScript context. PostMessage and SendMessage both pass
 * the message to the proxy's Bridge method with this bridge as the sender, and drop it when no
 * proxy is set.
 */
using System;

namespace Elvera.Gos.Sdk
{
    public class GOSJavaScriptCoreMessageBridge : IGOSJavaScriptCoreMessageBridgeExport
    {
        public GOSJavaScriptCoreMessageBridge(IGOSJavaScriptCoreMessageBridgeProxy? proxy)
        {
            Proxy = proxy;
        }

        public IGOSJavaScriptCoreMessageBridgeProxy? Proxy { get; private set; }

        public void Print(string message)
        {
            Console.WriteLine(message);
        }

        public void PostMessage(object message)
        {
            Proxy?.Bridge(this, message);
        }

        public void SendMessage(object message)
        {
            Proxy?.Bridge(this, message);
        }
    }
}
