/*
 * Connects a web view messaging bridge to the SDK's secure transport interface. The constructor
 * subscribes to the bridge's incoming messages, and each message reaches MessageReceived only if a
 * security filter exists and accepts it. Outgoing messages go straight to the bridge with their
 * completion handler. Dispose removes the subscription.
 */
using System;

namespace Elvera.Gos.Sdk
{
    public class GOSWebViewMessageTransport : IGOSSecureMessageTransport, IDisposable
    {
        private readonly IGOSWebViewMessagingBridge _rawMessagingBridge;
        private readonly IGOSWebViewMessagesSecurityFilter? _securityFilter;
        
        private IGOSEnvironment Environment { get; }
        private IGOSLogger Logger { get; }

        public event MessageTransportDidReceiveMessage? MessageReceived;

        public GOSWebViewMessageTransport(
            IGOSEnvironment environment,
            IGOSWebViewMessagingBridge messagingBridge,
            IGOSWebViewMessagesSecurityFilter? securityFilter)
        {
            Environment = environment;
            Logger = environment.MakeLogger("GOSWebViewMessageTransport");
            _securityFilter = securityFilter;
            _rawMessagingBridge = messagingBridge;
            
            // Subscribing here keeps this transport attached to the bridge until Dispose
            // unsubscribes.
            messagingBridge.MessageFromWebViewReceived += OnMessageFromWebViewReceived;
        }

        private void OnMessageFromWebViewReceived(IGOSWebViewRawMessagesProducer bridge, string message)
        {
            // Without a filter every incoming message is dropped rather than passed through.
            if (_securityFilter == null)
            {
                Logger.Debug("Null SecurityFilter, ignoring message");
                return;
            }

            if (!_securityFilter.ShouldAcceptMessage(this, message))
            {
                Logger.Debug("SecurityFilter rejected message, ignoring message");
                return;
            }

            MessageReceived?.Invoke(this, message);
        }

        public void SendMessage(object message, Action<GOSResult<object, Exception>> completionHandler)
        {
            // Outgoing messages are not filtered; the bridge reports the outcome through
            // completionHandler.
            _rawMessagingBridge.PostMessageToWebView(message, completionHandler);
        }

        public void Dispose()
        {
            if (_rawMessagingBridge != null)
            {
                _rawMessagingBridge.MessageFromWebViewReceived -= OnMessageFromWebViewReceived;
            }
        }
    }
}
