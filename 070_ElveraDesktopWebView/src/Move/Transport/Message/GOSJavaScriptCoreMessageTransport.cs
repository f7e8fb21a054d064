using System;
using System.IO;
using System.Text.Json;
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
            _context.SetObject("__gosBridge", _bridge);
            _context.EvaluateScript(StartupScriptCode);
        }

        public event MessageTransportDidReceiveMessage MessageReceived;

        /// <summary>
        /// Hands the message, as GOS wire JSON, to the startup script's receiver in the applet's
        /// context.
        /// </summary>
        public void SendMessage(object message, Action<GOSResult<object, Exception>> completionHandler)
        {
            try
            {
                var json = JsonSerializer.Serialize(message, GOSJsonSerializerOptions.SystemTextJsonSerializerOptions);
                _context.CallFunction("__gosReceiveMessage", json);
                completionHandler(GOSResult<object, Exception>.Success(GOSNothing.Nothing));
            }
            catch (Exception exception)
            {
                completionHandler(GOSResult<object, Exception>.Failure(exception));
            }
        }

        /// <summary>
        /// A message the applet posted, as the JSON text the startup script made of it.
        /// </summary>
        public void Bridge(GOSJavaScriptCoreMessageBridge bridge, object message)
        {
            MessageReceived?.Invoke(this, message as string ?? JsonSerializer.Serialize(message));
        }

        private GOSJavaScriptCoreMessageBridge _bridge;
        private JSContext _context;

        /// <summary>
        /// The script ships beside the library; a missing file fails type initialization.
        /// </summary>
        private static readonly string StartupScriptCode = File.ReadAllText(
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GOSJavaScriptCoreMessageTransport.js"));
    }
}
