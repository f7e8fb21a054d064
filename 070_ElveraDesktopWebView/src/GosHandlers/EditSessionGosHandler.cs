using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Parallel.Threading;
using Elvera.Common.Data;
using Elvera.Common.Logging;
using Elvera.Gos.Sdk;
using Elvera.Domain.Models.Transforms;
using Elvera.Desktop.WebView.Move.Broker;
using Elvera.Common.Reactive.Wrappers;
using Elvera.Env.Utils.Clipboards;
using Elvera.Desktop.WebView.Interfaces;
using Elvera.Utils.Disposable;
using LanguageExt;
using LanguageExt.Pipes;
using static Elvera.Common.Reactive.Wrappers.ExtensionProxies;
using static LanguageExt.Prelude;
using Range = Elvera.Common.Data.Range;
using System.Text.Json;

namespace Elvera.Desktop.WebView.GosHandlers
{
    /// <summary>
    /// GOS protocol for editing session calls and receives. Used in old "loadHost" messaging pattern.
    /// </summary>
    public sealed partial class EditSessionGosHandler : AbstractGosHandler, IDisposable, IGOSEditSession
    {
        /// <summary>
        /// The protocol version for this handler. Make sure this matches the protocol spec.
        /// </summary>
        public const string ProtocolVersion = "1.2.2";

        private static readonly ILogger _logger = LoggingManager.GetLogger<EditSessionGosHandler>();
        private static readonly TimeSpan _notificationSettleTime = TimeSpan.FromMilliseconds(250);
        private const string _protocolActionPrefix = "host.editSession";

        private readonly IGOSEditSessionEvents _gosEventSender;
        private readonly ILongDocumentNotificationTracker _longDocumentNotificationTracker;
        private readonly Option<ISyncThread> _clipboardThread;
        private readonly IClipboard _clipboard;
        private readonly DisposeBag _disposeBag = new DisposeBag();
        private readonly RxSubject<Unit> _notifySelectionUpdated = new RxSubject<Unit>();
        private readonly RxSubject<Unit> _notifyTextUpdated = new RxSubject<Unit>();
        private readonly RxSubject<Range> _notifyPartialPageRangeChanged = new RxSubject<Range>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public EditSessionGosHandler(
            IGOSEditSessionEvents gosEventSender,
            Option<GOSObjectBroker> maybeObjectBroker,
            ILongDocumentNotificationTracker longDocumentNotificationTracker,
            IClipboardFactory clipboardFactory,
            IClipboard clipboard)
        {
            _gosEventSender = gosEventSender;
            _longDocumentNotificationTracker = longDocumentNotificationTracker;
            _clipboard = clipboard;
            // If the clipboard thread cannot be obtained, the failure becomes None instead of
            // stopping construction.
            _clipboardThread = Try(() => clipboardFactory.GetClipboardThread(false)).ToOption();

            maybeObjectBroker.Iter(objectBroker =>
            {
                _disposeBag.Add(objectBroker.RegisterHandlerForTarget(_protocolActionPrefix,
                    new GOSEditSessionService(this)));
            });

            // Bursts of text-change notices collapse through the throttle into one TextUpdated
            // event. That event is sent once no further notice has arrived for 250 ms, so a steady
            // stream of edits delays it.
            _disposeBag.Add(_notifyTextUpdated
                .ThrottleX(_notificationSettleTime)
                .SubscribeX(_ =>
                {
                    SendTextUpdatedNotification();
                })
            );

            _disposeBag.Add(_notifySelectionUpdated
                .ThrottleX(_notificationSettleTime)
                .SubscribeX(_ =>
                {
                    SendSelectionUpdatedNotification();
                })
            );

            // Only the last range in a burst is sent. Ranges that arrive earlier within the 250 ms
            // settle window are dropped.
            _disposeBag.Add(_notifyPartialPageRangeChanged
                .ThrottleX(_notificationSettleTime)
                .SubscribeX(SendPartialPageRangeChangedNotification)
            );
        }

        /// <inheritdoc />
        protected override ILogger Logger => _logger;

        /// <inheritdoc />
        public void Dispose()
        {
            // Disposing removes the broker registration and ends the three throttled
            // subscriptions. After that, no further notifications are sent.
            _disposeBag.Dispose();
        }

        #region Host->Web Events

        /// <summary>
        /// Notify whenever the selection range updates.
        /// </summary>
        public void NotifySelectionUpdated()
        {
            _notifySelectionUpdated.OnNext(Unit.Default);
        }

        /// <summary>
        /// Notify whenever the text is updated.
        /// </summary>
        public void NotifyTextUpdated()
        {
            _notifyTextUpdated.OnNext(Unit.Default);
        }

        /// <summary>
        /// Notify whenever the current partial page range is changed
        /// </summary>
        public void NotifyPartialPageRangeChanged(Range range)
        {
            _notifyPartialPageRangeChanged.OnNext(range);
        }

        #endregion

        #region Singular implementation of Generated interface

        /// <summary>
        /// ApplyDelta implementation from `protocol.applet.editSession`.
        /// Event handler for providing a function to execute to apply a delta to the model.
        /// </summary>
        public event AsyncEvent<QuillDelta, Range> ReceiveApplyDeltaFromWebViewEvent;

        /// <summary>
        /// ApplyDelta implementation from `protocol.applet.editSession`.
        /// Apply a delta onto the document model.
        /// </summary>
        public async Task<GOSNothing> ApplyDelta(GOSEditSessionTypes.ApplyDeltaRequest request)
        {
            // The delta must already be a QuillDelta instance, and a range is required. Anything
            // else is rejected before any handler runs.
            if (request?.Delta == null || !(request.Delta is QuillDelta) || request.Range == null)
            {
                _logger.Warn("EditSessionGosHandler.ApplyDelta - Unable to parse ApplyDeltaRequest from WebView");

                throw new GOSException("Unable to parse JSON");
            }

            try
            {
                // The request range is copied into a new Range value using the same start and end.
                // Handler failures are logged and then rethrown to the caller.
                await ReceiveApplyDeltaFromWebViewEvent.InvokeSafe(
                    request.Delta as QuillDelta,
                    new Range(Start: request.Range.Start, End: request.Range.End));
            }
            catch (Exception e)
            {
                _logger.Warn(e, "Failed to apply delta");
                throw;
            }

            return GOSNothing.Nothing;
        }

        /// <summary>
        /// PartialPageModeNotificationDismissed implementation from `protocol.applet.editSession`.
        /// Notify when user explicitly request partial page mode. 
        /// This will be called to explicitly or implicitly dismiss the long document notification
        /// whether or no the notification is currently displayed.
        /// </summary>
        public Task<GOSNothing> PartialPageModeNotificationDismissed(GOSNothing request)
        {
            // This is forwarded every time, whether or not the notification is currently shown.
            _longDocumentNotificationTracker.LongDocumentNotificationDismissed();

            return Task.FromResult(GOSNothing.Nothing);
        }

        /// <summary>
        /// Event handler for providing a function to execute to get protocol capabilities.
        /// </summary>
        public event Event<TaskCompletionSource<GOSEditSessionTypes.Capabilities>> ReceiveGetCapabilitiesFromWebViewEvent;

        /// <summary>
        /// GetCapabilities implementation from `protocol.applet.editSession`.
        /// Request protocol-reported capabilities.
        /// Capabilities provide information about the Host environment that could effect how the protocol works.
        /// </summary>
        public Task<GOSEditSessionTypes.Capabilities> GetCapabilities(GOSNothing request)
        {
            var resultTCS = new TaskCompletionSource<GOSEditSessionTypes.Capabilities>();
            // With no handler attached, nothing completes resultTCS, and the returned task stays
            // pending.
            ReceiveGetCapabilitiesFromWebViewEvent?.Invoke(resultTCS);
            return resultTCS.Task;
        }

        /// <summary>
        /// Event handler for provider a function to execute to get document state.
        /// </summary>
        public event Event<bool, TaskCompletionSource<GOSEditSessionTypes.DocumentState>> ReceiveGetDocumentStateFromWebViewEvent;

        /// <summary>
        /// GetDocumentState implementation from `protocol.applet.editSession`.
        /// Request a full state snapshot the current document.
        /// </summary>
        public Task<GOSEditSessionTypes.DocumentState> GetDocumentState(
            GOSEditSessionTypes.DocumentStateRequest request)
        {
            var resultTCS = new TaskCompletionSource<GOSEditSessionTypes.DocumentState>();
            // WithSelection is passed through so the handler can decide whether to include the
            // selection in the snapshot.
            ReceiveGetDocumentStateFromWebViewEvent?.Invoke(request.WithSelection, resultTCS);
            return resultTCS.Task;
        }

        /// <summary>
        /// Event handler for providing a function to execute to insert a delta at the caret.
        /// </summary>
        public event AsyncEvent<QuillDelta> ReceiveInsertAtCaretFromWebViewEvent;

        /// <summary>
        /// InsertAtCaret implementation from `protocol.applet.editSession`.
        /// Insert delta at the caret position, or replace the selection if a selection is present.
        /// </summary>
        public async Task<GOSNothing> InsertAtCaret(GOSEditSessionTypes.InsertAtCaretRequest request)
        {
            // The delta arrives as a raw JsonElement and is deserialized with the shared GOS
            // serializer options. A delta that is missing or not a JsonElement ends up in IfNone
            // and throws. A JSON null literal can deserialize to null and still be passed to the
            // handler.
            return await Optional(request?.Delta as JsonElement?)
                .Map(e => JsonSerializer.Deserialize<QuillDelta>(e, GOSJsonSerializerOptions.SystemTextJsonSerializerOptions))
                .MapAsync(async delta =>
                {
                    try
                    {
                        await ReceiveInsertAtCaretFromWebViewEvent.InvokeSafe(delta);
                        return GOSNothing.Nothing;
                    }
                    catch (Exception e)
                    {
                        _logger.Warn(e, "Failed to insert at caret");
                        throw;
                    }
                })
                .IfNone(() =>
                {
                    _logger.Warn("EditSessionGosHandler.InsertAtCaret - Unable to parse InsertAtCaretRequest from WebView");
                    throw new GOSException("Couldn't find the Delta");
                });
        }

        /// <summary>
        /// Event handler for providing a function to execute to insert text.
        /// </summary>
        public event AsyncEvent<string> ReceiveInsertTextFromWebViewEvent;

        /// <summary>
        /// InsertText implementation from `protocol.applet.editSession`.
        /// </summary>
        public async Task<GOSNothing> InsertText(GOSEditSessionTypes.InsertTextRequest request)
        {
            if (request?.Text == null)
            {
                throw new GOSException("Couldn't find the Text");
            }

            try
            {
                await ReceiveInsertTextFromWebViewEvent.InvokeSafe(request.Text);
                return GOSNothing.Nothing;
            }
            catch (Exception e)
            {
                _logger.Warn(e, "Failed to insert text");
                throw;
            }
        }

        /// <summary>
        /// Event handler for providing a function to execute to paste image.
        /// </summary>
        public event AsyncEvent<string, string> ReceivePasteImageFromWebViewEvent;

        /// <summary>
        /// PasteImage implementation from `protocol.applet.editSession`.
        /// If the Host does not support paste image, this type is limited to transparent GIFs up to 100x100px.
        /// If the Host does not support insert text, this type is limited transparent GIFs up to 10x10px.
        /// </summary>
        public async Task<GOSNothing> PasteImage(GOSEditSessionTypes.PasteImageRequest request)
        {
            if (request?.Data == null)
            {
                throw new GOSException("Couldn't find the Data");
            }

            // The format is checked against the allow-list before the handler runs. Because of
            // this, the "unknown" branch in ImageFormatToString is only reached for formats added
            // to the list without a mapping.
            if (!_allowedImageFormats.Contains(request.Format))
            {
                _logger.Warn($"{nameof(EditSessionGosHandler)}.{nameof(PasteImage)}: Unsupported image format {request.Format}");
                throw new GOSException($"Unsupported image format {request.Format}");
            }

            try
            {
                // The format is handed on as a lowercase name, such as "png", rather than the enum
                // value.
                await ReceivePasteImageFromWebViewEvent.InvokeSafe(request.Data, ImageFormatToString(request.Format));
                return GOSNothing.Nothing;
            }
            catch (Exception e)
            {
                _logger.Warn(e, "Failed to paste image");
                throw;
            }
        }

        /// <summary>
        /// SetSelection implementation from `protocol.applet.editSession`.
        /// </summary>
        public Task<GOSNothing> SetSelection(GOSEditSessionTypes.SetSelectionRequest request)
        {
            // Selection changes requested by the web view are always rejected with a faulted task.
            return Task.FromException<GOSNothing>(new GOSException("Unsupported!"));
        }

        #endregion

        /// <summary>
        /// Converts ImageFormat enum to string representation
        /// </summary>
        private static string ImageFormatToString(GOSEditSessionTypes.ImageFormat format)
        {
            // Any enum value without an explicit case maps to "unknown".
            return format switch
            {
                GOSEditSessionTypes.ImageFormat.Jpeg => "jpeg",
                GOSEditSessionTypes.ImageFormat.Gif => "gif",
                GOSEditSessionTypes.ImageFormat.Png => "png",
                _ => "unknown"
            };
        }

        /// <summary>
        /// Sends the selection updated event to the WebView.
        /// </summary>
        private void SendSelectionUpdatedNotification()
        {
            // The throttle subscription calls this method. Send failures are only logged, and the
            // web view gets no response.
            _gosEventSender
                .SelectionUpdated(GOSNothing.Nothing)
                .ContinueWith(
                    t => this.LogGosSendingError(
                        "Error encountered after sending SelectionUpdated",
                        "applet.editSession.selectionUpdated",
                        t),
                    TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Sends the text updated event to the WebView.
        /// </summary>
        private void SendTextUpdatedNotification()
        {
            _gosEventSender
                .TextUpdated(GOSNothing.Nothing)
                .ContinueWith(
                    t => this.LogGosSendingError(
                        "Error encountered after sending TextUpdated",
                        "applet.editSession.texUpdated",
                        t),
                    TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Sends the partial page range changed event to the WebView.
        /// </summary>
        private void SendPartialPageRangeChangedNotification(Range range)
        {
            _gosEventSender
                .PartialPageRangeChanged(new GOSEditSessionEventsTypes.PartialPageModeRequest(range.Start, range.End))
                .ContinueWith(
                    t => this.LogGosSendingError(
                        "Error encountered after sending PartialPageRangeChanged",
                        "applet.editSession.partialPageRangeChanged",
                        t),
                    TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Only these three formats are accepted by PasteImage.
        /// </summary>
        private static readonly List<GOSEditSessionTypes.ImageFormat> _allowedImageFormats = new List<GOSEditSessionTypes.ImageFormat> {
            GOSEditSessionTypes.ImageFormat.Gif,
            GOSEditSessionTypes.ImageFormat.Jpeg,
            GOSEditSessionTypes.ImageFormat.Png,
        };
    }
}
