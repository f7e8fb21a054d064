/*
 * Message transport tied to a JavaScriptCore context. It creates a message bridge with itself as
 * the proxy and keeps the context it was given.
 */
using System;
using System.IO;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;

namespace Elvera.Gos.Sdk
{
    public class GOSJavaScriptCoreMessageTransport : IGOSSecureMessageTransport, IGOSJavaScriptCoreMessageBridgeProxy
    {
        /// <summary>
        /// Read once, when the type is first used; a missing file makes the type initializer throw,
        /// so no instance can then be built.
        /// </summary>
        private static string StartupScriptCode = File.ReadAllText("GOSJavaScriptCoreMessageTransport.js");
        
        private GOSJavaScriptCoreMessageBridge _bridge;
        private JSContext _context;

        public event MessageTransportDidReceiveMessage MessageReceived;

        public void SendMessage(object message, Action<GOSResult<object, Exception>> completionHandler)
        {
        }

        public GOSJavaScriptCoreMessageTransport(JSContext context)
        {
            var scriptCode = StartupScriptCode;
            if (scriptCode == null)
            {
                throw new Exception("Startup script code not found");
            }

            // Passing this as the proxy makes messages from script arrive in Bridge.
            _bridge = new GOSJavaScriptCoreMessageBridge(this);
            _context = context;
        }

        public void Bridge(GOSJavaScriptCoreMessageBridge bridge, object message)
        {
        }
    }
}
