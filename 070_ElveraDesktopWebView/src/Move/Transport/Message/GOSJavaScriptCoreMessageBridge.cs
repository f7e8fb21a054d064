/*
 * Object exposed to a JavaScript context, through which a script prints to the console or hands a
 * message to the proxy. PostMessage and SendMessage forward in the same way, and both do nothing
 * when the proxy is null.
 */
using System;
using System.Text.Json;
using Elvera.Gos.Sdk;
using Elvera.Desktop.WebView.Move.Abstractions;
using Elvera.Desktop.WebView.Move.Container.JavaScriptCore;

namespace Elvera.Desktop.WebView.Move.Transport.Message
{
    public class GOSJavaScriptCoreMessageBridge : IGOSJavaScriptCoreMessageBridgeExport
    {
        public GOSJavaScriptCoreMessageBridge(IGOSJavaScriptCoreMessageBridgeProxy proxy)
        {
            Proxy = proxy;
        }

        public IGOSJavaScriptCoreMessageBridgeProxy Proxy { get; private set; }

        public void Print(string? message)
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
