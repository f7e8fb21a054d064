/*
 * Adapts a web view messaging bridge into a message transport. Outgoing messages pass straight to
 * the bridge, and incoming raw strings are raised as MessageReceived only after the security
 * filter accepts them. The constructor subscribes to the bridge, and the subscription lasts until
 * Dispose removes it.
 */
using System;
using Elvera.Gos.Sdk;
using Elvera.Desktop.WebView.Move.Abstractions;

namespace Elvera.Desktop.WebView.Move.Transport.Message
{
    public class GOSWebViewMessageTransport : IGOSSecureMessageTransport, IDisposable
    {
        public GOSWebViewMessageTransport(IGOSEnvironment environment, IGOSWebViewMessagingBridge messagingBridge, IGOSWebViewMessagesSecurityFilter securityFilter)
        {
            Environment = environment;
            Logger = environment.MakeLogger("GOSWebViewMessageTransport");
            _securityFilter = securityFilter;
            _rawMessagingBridge = messagingBridge;
            messagingBridge.MessageFromWebViewReceived += OnMessageFromWebViewReceived;
        }

        public event MessageTransportDidReceiveMessage MessageReceived;

        private IGOSEnvironment Environment { get; }
        private IGOSLogger Logger { get; }

        public void Dispose()
        {
            if (_rawMessagingBridge != null) {
                // Only this handler is removed. The bridge itself is not disposed here.
                _rawMessagingBridge.MessageFromWebViewReceived -= OnMessageFromWebViewReceived;
            }
        }

        public void SendMessage(object message, Action<GOSResult<object, Exception>> completionHandler)
        {
            // The completion comes from the bridge and reports only whether the post went out, not
            // any reply.
            _rawMessagingBridge.PostMessageToWebView(message, completionHandler);
        }

        private void OnMessageFromWebViewReceived(IGOSWebViewRawMessagesProducer bridge, string message)
        {
            // Without a filter, every incoming message is dropped.
            if (_securityFilter == null) {
                Logger.Debug("Null SecurityFilter, ignoring message");
                return;
            }
            if (!_securityFilter.ShouldAcceptMessage(this, message)) {
                Logger.Debug("SecurityFilter rejected message, ignoring message");
                return;
            }
            MessageReceived?.Invoke(this, message);
        }

        private readonly IGOSWebViewMessagingBridge _rawMessagingBridge;
        private readonly IGOSWebViewMessagesSecurityFilter _securityFilter;
    }
}
