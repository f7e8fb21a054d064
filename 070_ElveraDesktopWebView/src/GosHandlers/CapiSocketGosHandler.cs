using System;
using System.Linq;
using System.Threading.Tasks;
using Elvera.Common.Logging;
using Elvera.Common.Parallel.Tasks;
using Elvera.Gos.Sdk;
using Elvera.Utils;
using Elvera.Desktop.WebView.Move.Broker;
using Elvera.Desktop.WebView.ProtocolHandlers;
using Elvera.Common.Batteries.Events;
using Elvera.Tracking;
using Elvera.Utils.Disposable;
using LanguageExt;
using System.Text.Json.Nodes;
using System.Text.Json;

namespace Elvera.Desktop.WebView.GosHandlers
{
    /// <summary>
    /// GOS protocol for CAPI socket connection calls and receives from CAPI. Used in old "loadHost" pattern.
    /// </summary>
    public class CapiSocketGosHandler : AbstractGosHandler, IDisposable, IGOSCapiSocket
    {
        /// <summary>
        /// The protocol version for this handler. Make sure this matches the protocol spec.
        /// </summary>
        public const string ProtocolVersion = "1.1.1";

        /// <summary>
        /// The logger is obtained under the AlertsGosHandler type, so entries from this handler are
        /// categorized under that name.
        /// </summary>
        private static readonly ILogger _logger = LoggingManager.GetLogger<AlertsGosHandler>();
        private const string _protocolActionPrefix = "host.capiSocket";

        private readonly DisposeBag _disposeBag = new DisposeBag();
        private readonly IGOSCapiSocketEvents _gosEventSender;
        private readonly CapiSocketWebViewProtocolHandler.WebViewTextSanitizer _textSanitizer;
        private readonly IInfoStorage _infoStorage;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CapiSocketGosHandler(
            IGOSCapiSocketEvents gosEventSender, 
            Option<GOSObjectBroker> maybeObjectBroker,
            CapiSocketWebViewProtocolHandler.WebViewTextSanitizer textSanitizer,
            IInfoStorage infoStorage)
        {
            _gosEventSender = gosEventSender;
            _textSanitizer = textSanitizer;
            _infoStorage = infoStorage;

            // The service is registered only when a broker is present. The registration is held in
            // the dispose bag, so Dispose removes it.
            maybeObjectBroker.Iter(objectBroker =>
            {
                _disposeBag.Add(objectBroker.RegisterHandlerForTarget(_protocolActionPrefix,
                    new GOSCapiSocketService(this)));
            });
        }

        /// <inheritdoc />
        protected override ILogger Logger => _logger;

        /// <inheritdoc />
        public void Dispose()
        {
            _disposeBag.Dispose();
        }

        #region Singular implementation of Generated interface

        /// <summary>
        /// Event handler for provider a function to execute to send or intercept a Capi WebSocket message.
        /// </summary>
        public event AsyncEvent<JsonNode, Option<string>, TaskCompletionSource<GOSCapiSocketTypes.SendMessageResponse>>
            ReceiveSendMessageFromWebViewEvent;

        /// <summary>
        /// SendMessage implementation from `protocol.applet.capiSocket`.
        /// </summary>
        public Task<GOSCapiSocketTypes.SendMessageResponse> SendMessage(
            GOSCapiSocketTypes.OutgoingMessageWrapper request)
        {
            // A missing message fails the call with a faulted task rather than a thrown exception.
            // The problem is also reported through the info storage.
            if (request.Message == null)
            {
                _infoStorage.Report<CapiSocketGosHandler>(
                    "WebView error: CapiSocketGosHandler.SendMessage: Failed to get Message");

                return Task.FromException<GOSCapiSocketTypes.SendMessageResponse>(
                    new Exception($"Couldn't parse this JSON"));
            }

            // The incoming message is re-serialized to a JsonNode, so subscribers get a mutable
            // tree. InjectRevisionNumberAt is passed alongside it unchanged.
            var messageNode = JsonSerializer.SerializeToNode(request.Message);

            var resultTCS =
                new TaskCompletionSource<GOSCapiSocketTypes.SendMessageResponse>();

            // The event runs without being awaited, so this method returns as soon as it has
            // started. The caller's task completes only when a subscriber completes resultTCS. If
            // no subscriber ever sets it, the returned task never finishes.
            TaskUtils.DontAwait(
                ReceiveSendMessageFromWebViewEvent.InvokeSafe(
                    messageNode,
                    request.InjectRevisionNumberAt,
                    resultTCS));

            return resultTCS.Task;
        }

        /// <summary>
        /// Event handler for providing a function to execute to subscribe to messages from the CAPI websocket.
        /// </summary>
        public event Event<string[], Action<string>, bool> ReceiveSubscribeFromWebViewEvent;

        /// <summary>
        /// SubscribeToMessage implementation from `protocol.applet.capiSocket`.
        /// This is for subscribing to all (non-filtered) messages from CAPI. Should method should only be used for legacy backwards support. Use SubscribeToMessages() instead.
        /// </summary>
        public Task<GOSNothing> SubscribeToMessage(
            GOSCapiSocketTypes.SubscribeToMessageRequest request)
        {
            // A null request and a null Actions list are both rejected here.
            if (request?.Actions == null)
            {
                _infoStorage.Report<CapiSocketGosHandler>(
                    "WebView error: CapiSocketGosHandler.SubscribeToMessage: Failed to get Actions");

                return Task.FromException<GOSNothing>(new Exception($"Couldn't parse this JSON"));
            }

            try
            {
                // The subscribe event is raised synchronously, so a handler that throws is caught
                // below and turned into a faulted task. If no handler is attached, nothing
                // subscribes, but the call still reports success.
                ReceiveSubscribeFromWebViewEvent?.Invoke(request.Actions, OnMessageReceivedFromCapiToWebView, false);

                return Task.FromResult(GOSNothing.Nothing);
            }
            catch (Exception e)
            {
                _logger.Warn(e, "SubscribeToMessage: Error subscribing to message");
                return Task.FromException<GOSNothing>(e);
            }
        }

        /// <summary>
        /// SubscribeToMessages implementation from `protocol.applet.capiSocket`.
        /// This is for subscribing to some subset of messages from CAPI.
        /// </summary>
        public Task<GOSNothing> SubscribeToMessages(
            GOSCapiSocketTypes.SubscribeToMessagesRequest request)
        {
            // This path only logs a warning. Unlike SubscribeToMessage, it does not report through
            // the info storage.
            if (request?.Subscriptions == null)
            {
                _logger.Warn("WebView error: CapiSocketGosHandler.SubscribeToMessages: Failed to get Subscriptions");

                return Task.FromException<GOSNothing>(new Exception($"No request subscriptions found"));
            }

            try
            {
                // Each subscription is split by its ReplayLatest flag so the subscribe event can
                // be raised once per flag value. Subscriptions that share a flag go out together
                // in one call.
                var subscriptions = request.Subscriptions.ToLookup(s => s.ReplayLatest);

                // The replaying group is raised first, with true as the last argument. If one
                // group is empty, the event is still raised for it, with an empty action array.
                ReceiveSubscribeFromWebViewEvent?.Invoke(
                    subscriptions[true]
                        .Select(c => c.ActionName)
                        .ToArray(),
                    OnMessageReceivedFromCapiToWebView,
                    true);

                ReceiveSubscribeFromWebViewEvent?.Invoke(
                    subscriptions[false]
                        .Select(c => c.ActionName)
                        .ToArray(),
                    OnMessageReceivedFromCapiToWebView,
                    false);

                return Task.FromResult(GOSNothing.Nothing);
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "Failed to subscribe to messages");
                return Task.FromException<GOSNothing>(ex);
            }
        }

        /// <summary>
        /// UnsanitizeText implementation from `protocol.applet.capiSocket`.
        /// </summary>
        public Task<GOSCapiSocketTypes.UnsanitizedText> UnsanitizeText(
            GOSCapiSocketTypes.SanitizedText request)
        {
            // Both sanitizer calls run synchronously and hand back an already-completed task.
            return Task.FromResult(
                new GOSCapiSocketTypes.UnsanitizedText(_textSanitizer.Unsanitize(request.Text))
            );
        }

        /// <summary>
        /// SanitizeText implementation from `protocol.applet.capiSocket`.
        /// </summary>
        public Task<GOSCapiSocketTypes.SanitizedText> SanitizeText(
            GOSCapiSocketTypes.UnsanitizedText request)
        {
            return Task.FromResult(
                new GOSCapiSocketTypes.SanitizedText(_textSanitizer.Sanitize(request.Text))
            );
        }

        #endregion

        /// <summary>
        /// Notify WebView that socket is connected to Capi
        /// </summary>
        /// <param name="capiSessionUuid">
        /// The Capi Session UUID
        /// </param>
        public void NotifyConnected(string capiSessionUuid)
        {
            var notifyRequest = new GOSCapiSocketEventsTypes.ConnectedEvent(
                capiSessionUuid: capiSessionUuid
            );

            // The response is not awaited; only failures to send the message are logged.
            _gosEventSender.Connected(notifyRequest)
                .ContinueWith(
                    t => this.LogGosSendingError(
                        "NotifyConnected: Error encountered",
                        "applet.capiSocket.notifyConnected",
                        t),
                    TaskContinuationOptions.OnlyOnFaulted);
        }
        
        /// <summary>
        /// When we receive a Capi WebSocket message, we forward it to the WebView here.
        /// </summary>
        private void OnMessageReceivedFromCapiToWebView(string capiMessageString)
        {
            // Each socket message string is parsed as JSON before it is forwarded. Malformed text
            // makes JsonNode.Parse throw inside this callback, before anything is sent.
            var gosMessage = new GOSCapiSocketEventsTypes.IncomingMessageWrapper(JsonNode.Parse(capiMessageString)!);

            // Sending is fire-and-forget; only a faulted send is logged.
            _gosEventSender
                .MessageReceived(gosMessage)
                .ContinueWith(
                    t => this.LogGosSendingError(
                        "OnMessageReceivedFromCapiToWebView: Error encountered",
                        "applet.capiSocket.messageReceived",
                        t),
                    TaskContinuationOptions.OnlyOnFaulted
                );
        }
    }
}
