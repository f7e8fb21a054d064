/*
 * Serves the web view's host lifecycle calls after the constructor registers a GOSHostService
 * wrapping this handler with the object broker under the "host.lifecycle" prefix. Each call checks
 * its request, scales any size by the current text scale factor and raises one of the public
 * events so the host window can react. Results come back as tasks that are already complete. Bad
 * input or a subscriber exception is returned as a faulted task instead of being thrown.
 * Initialize reports the fixed client type, the protocol versions and the injected environment,
 * container and user values. Dispose removes the broker registration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Batteries.Text;
using Elvera.Common.Data;
using Elvera.Common.Logging;
using Elvera.Common.Reactive;
using Elvera.Common.Reactive.Wrappers;
using Elvera.Desktop.WebView.Logging;
using Elvera.Desktop.WebView.Move.Broker;
using Elvera.Gos.Sdk;
using static Elvera.Gos.Sdk.GOSHostTypes;
using Elvera.CheetahClient.Protocol;
using Elvera.SDUI.Core;
using Elvera.Services.Premium;
using Elvera.Tracking;
using Elvera.Utils;
using LanguageExt;
using static LanguageExt.Prelude;
using GOSSharedTypes = Elvera.Gos.Sdk.GOSSharedTypes;
using Rect = System.Windows.Rect;

namespace Elvera.Desktop.WebView.GosHandlers
{
    public class HostLifeCycleGosHandler : AbstractGosHandler, IDisposable, IGOSHost
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<HostLifeCycleGosHandler>();

        // Protocol version
        public const String ProtocolVersion = "1.2.3";

        // Actions
        private const String _protocolActionPrefix = "host.lifecycle";

        // Essential Properties
        private const String _clientType = "windowsExtension";
        /// <summary>
        /// Sent as the first argument of InitializeResponse. It is separate from ProtocolVersion,
        /// which goes into the ProtocolVersions list.
        /// </summary>
        private const String _webViewProtocolVersion = "0.1.1";

        // Environment from injection script
        private readonly String _clientVersion;
        private readonly string _containerId;
        private readonly Elvera.Gos.Sdk.GOSHostTypes.Environment _environment;
        private readonly string _userId;
        private readonly string _cheetahProtocolVersion;
        private readonly IWebHelper _webHelper;
        private readonly bool _enhancedDebugLoggingEnabled;
        private readonly IDictionary<String, String> _experimentsToLog;
        /// <summary>
        /// Read at every call rather than captured once, so a change in text scaling affects the
        /// next Initialize or resize.
        /// </summary>
        private readonly IObservableProperty<double> _textScaleFactor;
        private readonly IPremiumController _premiumController;
        private readonly IInfoStorage _infoStorage;

        // Subscription management
        private readonly CompositeDisposableX _disposeBag = new();

        public HostLifeCycleGosHandler(Option<GOSObjectBroker> maybeObjectBroker,
            IPremiumController premiumController,
            IInfoStorage infoStorage,
            String environment,
            String clientVersion,
            string containerId,
            string userId,
            string cheetahProtocolVersion,
            IWebHelper webHelper,
            bool enhancedDebugLoggingEnabled,
            IDictionary<String, String> experimentsToLog,
            IObservableProperty<double> textScaleFactor)
        {
            _premiumController = premiumController;
            _textScaleFactor = textScaleFactor;
            // The raw environment text is wrapped in quotes so it parses as a JSON string literal,
            // which the GOS serializer options then turn into an Environment value. Any failure
            // here throws from the constructor.
            _environment = JsonSerializer.Deserialize<Elvera.Gos.Sdk.GOSHostTypes.Environment>(
                JsonNode.Parse("\"" + environment + "\""), GOSJsonSerializerOptions.SystemTextJsonSerializerOptions);
            _clientVersion = clientVersion;
            _containerId = containerId;
            _userId = userId;
            _cheetahProtocolVersion = cheetahProtocolVersion;
            _webHelper = webHelper;
            _enhancedDebugLoggingEnabled = enhancedDebugLoggingEnabled;
            _experimentsToLog = experimentsToLog;
            _infoStorage = infoStorage;

            // Registration happens only when a broker is supplied. The returned registration goes
            // into the dispose bag so that Dispose undoes it.
            maybeObjectBroker.Iter(objectBroker =>
            {
                _disposeBag.Add(objectBroker.RegisterHandlerForTarget(_protocolActionPrefix, new GOSHostService(this)));
            });
        }

        /// <summary>
        /// Both this event and ReceiveResizeFrameRequestFromWebViewEvent pass height first and
        /// width second, already multiplied by the text scale factor and truncated to int.
        /// </summary>
        public event Event<int, int> ReceiveInitFromWebViewEvent;
        public event Event<bool, Option<string>> ReceiveInteractionReadyFromWebViewEvent;
        public event Event<int, int> ReceiveResizeFrameRequestFromWebViewEvent;
        public event Event ReceiveRequestCloseFromWebViewEvent;
        public event Event ReceiveVisuallyReadyFromWebViewEvent;
        public event Event StartDragEvent;
        public event Event<Rect> TriggerSettingsMenuEvent;

        protected override ILogger Logger => _logger;

        public void Dispose()
        {
            _disposeBag?.Dispose();
        }

        public Task<InitializeResponse> Initialize(InitializeRequest request)
        {
            // A missing request or initial size is rejected with a faulted task, and no event is
            // raised.
            if (request?.InitialSize == null)
            {
                _logger.Warn("HostLifeCycleGosHandler.Initialize: Failed to get initMessage");
                return Task.FromException<InitializeResponse>(new Exception("Couldn't parse this JSON"));
            }

            // The response is built before the event fires, so the same values are returned
            // whatever the subscribers do. The ProtocolVersions arguments are positional: fixed
            // strings, plus the cheetah version passed in and this class's ProtocolVersion.
            InitializeResponse initResponse = new(_webViewProtocolVersion,
                new ProtocolVersions("1.0.5",
                    "1.1.1",
                    _cheetahProtocolVersion,
                    "1.0.5",
                    "1.2.2", // Hard-coding this value because it is currently not being exposed in Desktop options
                    HostLifeCycleGosHandler.ProtocolVersion,
                    "1.0.6",
                    "0.1.4",
                    "0.0.7"),
                Platform.Windows,
                _environment,
                _clientType,
                _clientVersion,
                _containerId,
                None,
                _userId,
                SDUI.Core.Meta.SchemaVersion,
                CheetahClient.Protocol.Meta.ProtocolVersion,
                None);

            // For example, a height of 301 at a scale of 1.25 gives 376.25, which the int cast
            // below truncates to 376.
            var height = request.InitialSize.Height * _textScaleFactor.Value;
            var width = request.InitialSize.Width * _textScaleFactor.Value;

            // If a subscriber throws, the caller gets a faulted task instead of the response.
            try
            {
                ReceiveInitFromWebViewEvent?.Invoke(((int)height), ((int)width));
                return Task.FromResult(initResponse);
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "Initialize: Error processing Initialize");
                return Task.FromException<InitializeResponse>(ex);
            }
        }

        public Task<GOSNothing> InteractionReady(InteractionReadyRequest request)
        {
            if (request == null)
            {
                // A missing request is reported through info storage rather than only the logger.
                _infoStorage.Report<HostLifeCycleGosHandler>("WebView error: HostLifeCycleGosHandler.InteractionReady: Failed to get request");
                return Task.FromException<GOSNothing>(new Exception("Couldn't parse this JSON"));
            }

            try
            {
                ReceiveInteractionReadyFromWebViewEvent?.Invoke(request.Success, request.Feature);
                return Task.FromResult(GOSNothing.Nothing);
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "InteractionReady: Error processing InteractionReady");
                return Task.FromException<GOSNothing>(ex);
            }
        }

        public Task<GOSNothing> Log(LogRequest request)
        {
            if (request?.Data == null)
            {
                _infoStorage.Report<HostLifeCycleGosHandler>("WebView error: HostLifeCycleGosHandler.Log: Failed to get logMessage");
                return Task.FromException<GOSNothing>(new Exception("Couldn't parse this JSON"));
            }

            // Each data entry becomes a "key=value" line, and the lines are joined with newlines.
            // For example, {a:1, b:2} gives "a=1" and "b=2" on separate lines, and the result is
            // then passed to WrapWith("\"").
            var data = string.Join(System.Environment.NewLine,
                request.Data.Select(kv => kv.Key + "=" + kv.Value))
                    .WrapWith("\"");
            // Every log request reaches this tagged debug output, whatever its level.
            _logger.DebugTagged(new[] { LoggerTag.ServerLogs }, request.Message, new Dictionary<string, string> { { "data", data } });
            var logBundle = new WebViewLogBundle(request.Level.ToString(), request.Message, request.Data, _experimentsToLog,
                "gos_unread");

            // Error and Warn always go on to LogWebViewInfo, together with the logged experiments.
            // Other levels go there only when enhanced debug logging is enabled.
            if (request.Level == Elvera.Gos.Sdk.GOSHostTypes.LogLevel.Error ||
                request.Level == Elvera.Gos.Sdk.GOSHostTypes.LogLevel.Warn ||
                _enhancedDebugLoggingEnabled)
            {
                _logger.LogWebViewInfo("WebView error: log message", logBundle);
            }

            return Task.FromResult(GOSNothing.Nothing);
        }

        public Task<GOSNothing> OpenURL(OpenURLRequest request)
        {
            if (request == null)
            {
                _logger.Warn("OnOpenUrlRequestFromWebView: Failed to get openUrlMessage");
                return Task.FromException<GOSNothing>(new Exception("Couldn't parse this JSON"));
            }

            // RelativeOrAbsolute also accepts relative strings. Text that can't form a Uri falls
            // through to the faulted "URL was invalid" task.
            if (Uri.TryCreate(request.Url, UriKind.RelativeOrAbsolute, out var uri))
            {
                // An absent flag counts as false, so the URL opens in the browser.
                if (request.IsUpgradeFlowInitiator.IfNone(false))
                {
                    // The upgrade request is started and not awaited, so the call completes
                    // without waiting for the upgrade flow.
                    _premiumController.RequestUpgrade(uri, false, false).Start();
                }
                else
                {
                    _webHelper.OpenUriInBrowser(uri);
                }

                return Task.FromResult(GOSNothing.Nothing);
            }

            return Task.FromException<GOSNothing>(new Exception("URL was invalid"));
        }

        /// <summary>
        /// If ResizeImpl returns a faulted task, the await rethrows its exception and Resize faults
        /// too. The returned frame echoes the unscaled requested width and height.
        /// </summary>
        public async Task<ResizeResponse> Resize(ResizeRequest request)
        {
            await ResizeImpl(request.Size);

            Frame frame = new(request.Size.Width, request.Size.Height, ResizePossibility.Min);
            ResizeResponse response = new(frame);

            return response;
        }

        /// <summary>
        /// Same validation, scaling and event as Resize, but it answers with nothing instead of a
        /// frame.
        /// </summary>
        public Task<GOSNothing> ResizeFrame(GOSSharedTypes.Size request)
        {
            return ResizeImpl(request);
        }

        public Task<GOSNothing> RequestClose(RequestCloseOptions request)
        {
            try
            {
                ReceiveRequestCloseFromWebViewEvent?.Invoke();
                return Task.FromResult(GOSNothing.Nothing);
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "RequestClose: Error processing RequestClose");
                return Task.FromException<GOSNothing>(ex);
            }
        }

        /// <summary>
        /// The optional request is ignored; only the drag event is raised.
        /// </summary>
        public Task<GOSNothing> StartDragMove(Option<StartDragMoveRequest> request)
        {
            try
            {
                StartDragEvent?.Invoke();

                return Task.FromResult(GOSNothing.Nothing);
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "StartDragMove: Error processing StartDragMove");
                return Task.FromException<GOSNothing>(ex);
            }
        }

        /// <summary>
        /// The click rectangle is passed on as given, without the text scale factor that the size
        /// calls apply.
        /// </summary>
        public Task<GOSNothing> TriggerSettingsMenu(TriggerSettingsRequest request)
        {
            if (request?.ClickTarget == null)
            {
                _logger.Warn("HostLifeCycleGosHandler.ResizeFrame: Failed to parse TriggerSettingsRequest");
                return Task.FromException<GOSNothing>(new Exception("Couldn't parse this JSON"));
            }
            var clickTarget = request.ClickTarget;

            TriggerSettingsMenuEvent?.Invoke(
                new Rect(clickTarget.X, clickTarget.Y, clickTarget.Width, clickTarget.Height));

            return Task.FromResult(GOSNothing.Nothing);
        }

        /// <summary>
        /// The request carries no data and is not read.
        /// </summary>
        public Task<GOSNothing> VisuallyReady(GOSNothing request)
        {
            try
            {
                ReceiveVisuallyReadyFromWebViewEvent?.Invoke();
                return Task.FromResult(GOSNothing.Nothing);
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "VisuallyReady: Error processing VisuallyReady");
                return Task.FromException<GOSNothing>(ex);
            }
        }

        /// <summary>
        /// Shared by Resize and ResizeFrame. A null size or width is rejected before any event.
        /// Otherwise both sides are scaled and truncated the same way as in Initialize, then raised
        /// as height and width.
        /// </summary>
        private Task<GOSNothing> ResizeImpl(GOSSharedTypes.Size request)
        {
            if (request?.Width == null)
            {
                _logger.Warn("HostLifeCycleGosHandler.ResizeFrame: Failed to get ResizeFrameRequestMessage");
                return Task.FromException<GOSNothing>(new Exception("Couldn't parse this JSON"));
            }

            var height = request.Height * _textScaleFactor.Value;
            var width = request.Width * _textScaleFactor.Value;

            try
            {
                ReceiveResizeFrameRequestFromWebViewEvent?.Invoke(((int)height), ((int)width));
                return Task.FromResult(GOSNothing.Nothing);
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "ResizeFrame: Error processing ResizeFrame");
                return Task.FromException<GOSNothing>(ex);
            }
        }
    }
}
