using System;
using System.IO;
using Elvera.Gos.Sdk;
using Elvera.Desktop.WebView.Move.Container.JavaScriptCore;

namespace Elvera.Desktop.WebView.Move.Transport.Message
{
    public class GOSJavaScriptCoreMessageTransport : IGOSSecureMessageTransport, IGOSJavaScriptCoreMessageBridgeProxy
    {
        public GOSJavaScriptCoreMessageTransport(JSContext context)
        {
            if (StartupScriptCode == null) {
                throw new Exception("Startup script code not found");
            }
            _bridge = new GOSJavaScriptCoreMessageBridge(this);
            _context = context;
        }

        public event MessageTransportDidReceiveMessage MessageReceived;

        public void SendMessage(object message, Action<GOSResult<object, Exception>> completionHandler)
        {
        }

        public void Bridge(GOSJavaScriptCoreMessageBridge bridge, object message)
        {
        }

        private GOSJavaScriptCoreMessageBridge _bridge;
        private JSContext _context;

        /// <summary>
        /// The path is relative, so it resolves against the process's current directory; a missing
        /// file fails type initialization.
        /// </summary>
        private static readonly string StartupScriptCode = File.ReadAllText("GOSJavaScriptCoreMessageTransport.js");
    }
}
