/*
 * Serves the host side of one applet's calls: each method answers a request from the applet,
 * either replying directly or raising a .NET event so a subscriber (the view controller in this
 * document) can act on the window. Initialize is the only call guarded by state. It moves the
 * object from Created to Loaded once, raises the initial-size event and builds its reply from the
 * injected environment. OpenURL validates the URL before handing it to the environment, and applet
 * log lines go to a separate logger named after the applet. Every reply is completed synchronously
 * through Task.FromResult.
 */
using System;
using System.Threading.Tasks;
using Elvera.Desktop.WebView.Move.Abstractions;
using Elvera.Desktop.WebView.Move.Registry;
using Elvera.Desktop.WebView.Move.Utils;
using Elvera.Gos.Sdk;
using LanguageExt;
using GOSElveraFrame = Elvera.Gos.Sdk.GOSHostTypes.Frame;
using GOSElveraInitializeRequest = Elvera.Gos.Sdk.GOSHostTypes.InitializeRequest;
using GOSElveraInitializeResponse = Elvera.Gos.Sdk.GOSHostTypes.InitializeResponse;
using GOSElveraInteractionReadyRequest = Elvera.Gos.Sdk.GOSHostTypes.InteractionReadyRequest;
using GOSElveraLogRequest = Elvera.Gos.Sdk.GOSHostTypes.LogRequest;
using GOSElveraOpenURLRequest = Elvera.Gos.Sdk.GOSHostTypes.OpenURLRequest;
using GOSElveraPlatform = Elvera.Gos.Sdk.GOSHostTypes.Platform;
using GOSElveraProtocolVersions = Elvera.Gos.Sdk.GOSHostTypes.ProtocolVersions;
using GOSElveraRequestCloseOptions = Elvera.Gos.Sdk.GOSHostTypes.RequestCloseOptions;
using GOSElveraResizeRequest = Elvera.Gos.Sdk.GOSHostTypes.ResizeRequest;
using GOSElveraResizeResponse = Elvera.Gos.Sdk.GOSHostTypes.ResizeResponse;
using GOSElveraStartDragMoveRequest = Elvera.Gos.Sdk.GOSHostTypes.StartDragMoveRequest;
using GOSElveraSize = Elvera.Gos.Sdk.GOSSharedTypes.Size;
using GOSElveraTriggerSettingsRequest = Elvera.Gos.Sdk.GOSHostTypes.TriggerSettingsRequest;

namespace Elvera.Desktop.WebView.Move.Container
{
    /// <summary>
    /// Allows an applet to communicate with its host (this object) and start services provided.
    /// One container hosts a single applet.
    /// </summary>
    public class GOSAppletHost : IGOSHost
    {
        /// <summary>
        /// Only Initialize reads or writes this state, moving it from Created to Loaded; no code
        /// here assigns Terminated.
        /// </summary>
        private enum State
        {
            Created,
            Loaded,
            Terminated
        }

        private readonly IGOSLogger _logger;
        /// <summary>
        /// Separate logger for messages the applet sends, so they are not mixed with the host's own
        /// warnings written to _logger.
        /// </summary>
        private readonly IGOSLogger _appletLogger;
        private readonly IGOSEnvironment _environment;
        private State _state;

        /// <summary>
        /// Raised once, from Initialize, with the width and height the applet reported at startup.
        /// </summary>
        public event EventHandler<GOSSize> GOSAppletHostAppletLoadedWithInitialSize;
        /// <summary>
        /// Raised by both ResizeFrame and Resize with the requested width and height.
        /// </summary>
        public event EventHandler<GOSSize> GOSAppletHostRequestResizeFrame;
        public event EventHandler<GOSRect> GOSAppletHostTriggerSettingsMenuFromRect;
        public event EventHandler GOSAppletHostRequestClose;
        public event EventHandler GOSAppletHostStartDragMove;
        public event EventHandler GOSAppletHostVisuallyReady;

        public GOSAppletHost(IGOSEnvironment environment, GOSAppletIdentifier appletIdentifier)
        {
            _environment = environment;
            _logger = environment.MakeLogger("GOSAppletHost");
            // For an identifier whose RawValue is "x", this logger is named "IGOSApplet::x".
            _appletLogger = environment.MakeLogger("IGOSApplet::" + appletIdentifier.RawValue);
            _state = State.Created;
        }

        public Task<GOSNothing> Log(GOSElveraLogRequest request)
        {
            // The SDK log level is matched by its name: Level.ToString() is parsed into
            // GOSLogLevel, with Trace passed as the fallback value.
            _appletLogger.Log(
                EnumParser.Parse(request.Level.ToString(), GOSLogLevel.Trace),
                request.Message,
                request.Data
            );
            return Task.FromResult(GOSNothing.Nothing);
        }

        public Task<GOSElveraInitializeResponse> Initialize(GOSElveraInitializeRequest request)
        {
            // A second Initialize is rejected with an exception before any event fires, so the
            // initial-size event is raised at most once per host.
            if (_state != State.Created)
            {
                throw new AggregateException("Applet is not in an appropriate state to call Initialize");
            }

            // The state changes before the event fires, so a subscriber that calls Initialize
            // again hits the guard instead of re-entering.
            _state = State.Loaded;

            var initialSize = new GOSSize(request.InitialSize.Width, request.InitialSize.Height);
            GOSAppletHostAppletLoadedWithInitialSize?.Invoke(this, initialSize);

            // The host version and every protocol version are fixed strings, and platform is
            // always Unknown.
            var version = "0.1.1";
            var protocolVersions = new GOSElveraProtocolVersions("0.1", "0.1", "0.1", "0.1", "0.1", "0.1", "0.1", "0.1", "0.1");
            var platform = GOSElveraPlatform.Unknown;
            // The environment name string is parsed into the SDK Environment enum, with the enum's
            // default value passed as the fallback.
            var environment = EnumParser.Parse(_environment.Environment, default(GOSHostTypes.Environment));
            var clientType = _environment.ClientType;
            var clientVersion = _environment.ClientVersion;
            var containerId = _environment.ContainerId;
            var userId = _environment.UserId;

            // These optional fields are sent empty, and so is the frame slot in the reply.
            var timeOption = Option<string>.None;
            var initialText = Option<string>.None;
            var arguments = Option<string[]>.None;

            return Task.FromResult(new GOSElveraInitializeResponse(
                version,
                protocolVersions,
                platform,
                environment,
                clientType,
                clientVersion,
                containerId,
                Option<GOSElveraFrame>.None,
                userId,
                timeOption,
                initialText,
                arguments
            ));
        }

        public Task<GOSNothing> OpenURL(GOSElveraOpenURLRequest request)
        {
            var url = request.Url;
            Uri uri;
            // Only absolute URLs pass. A relative string such as "/help" fails TryCreate, is
            // logged with the offending url, and the call throws.
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                _logger.Warn("openURL failed to parse URL", new { url });

                throw new Exception("❌ Failed to parse URL");
            }

            // Check for insufficient URL scheme permissions
            if (uri.Scheme != "https")
            {
                _logger.Warn("openURL attempted to open illegal URL", new { url });

                throw new Exception("❌ Unable to open URL");
            }

            // A missing IsUpgradeFlowInitiator is treated as false.
            _environment.OpenUrl(uri, request.IsUpgradeFlowInitiator.IfNone(false));

            return Task.FromResult(GOSNothing.Nothing);
        }

        public Task<GOSNothing> ResizeFrame(GOSElveraSize request)
        {
            // Raises the same event as Resize, but the reply does not describe the resulting
            // frame.
            GOSAppletHostRequestResizeFrame?.Invoke(this, new GOSSize(request.Width, request.Height));
            return Task.FromResult(GOSNothing.Nothing);
        }

        public Task<GOSNothing> StartDragMove(Option<GOSElveraStartDragMoveRequest> request)
        {
            // The optional request payload is not read; only the event is raised.
            GOSAppletHostStartDragMove?.Invoke(this, EventArgs.Empty);
            return Task.FromResult(GOSNothing.Nothing);
        }

        public Task<GOSNothing> RequestClose(GOSElveraRequestCloseOptions request)
        {
            // The close options are not read; subscribers receive only EventArgs.Empty.
            GOSAppletHostRequestClose?.Invoke(this, EventArgs.Empty);
            return Task.FromResult(GOSNothing.Nothing);
        }

        public Task<GOSNothing> InteractionReady(GOSElveraInteractionReadyRequest request)
        {
            // This should cause a state change to track whether the applet has expressed that it's fully interactable
            // Unless this client wants to do something specific for this state,
            // marking this as fully implemented will suffice.
            return Task.FromResult(GOSNothing.Nothing);
        }

        public Task<GOSNothing> VisuallyReady(GOSNothing request)
        {
            // The view controller handles this event by stopping its visually-ready timeout timer.
            GOSAppletHostVisuallyReady?.Invoke(this, EventArgs.Empty);
            // This should cause a state change to track whether the applet has expressed that it's fully visually rendered
            // Unless this client wants to do something specific for this state,
            // marking this as fully implemented will suffice.
            return Task.FromResult(GOSNothing.Nothing);
        }

        public Task<GOSNothing> TriggerSettingsMenu(GOSElveraTriggerSettingsRequest request)
        {
            // This is the call used to trigger the dropdown menu.
            GOSAppletHostTriggerSettingsMenuFromRect?.Invoke(this, new GOSRect(
                request.ClickTarget.X, request.ClickTarget.Y, request.ClickTarget.Width, request.ClickTarget.Height));
            return Task.FromResult(GOSNothing.Nothing);
        }

        public Task<GOSElveraResizeResponse> Resize(GOSElveraResizeRequest request)
        {
            // Raises the resize event, then reports that the frame became exactly the requested
            // size. A 300x150 request yields a 300x150 frame marked Exact, whatever the
            // subscribers did.
            GOSAppletHostRequestResizeFrame?.Invoke(this, new GOSSize(request.Size.Width, request.Size.Height));

            var response = new GOSElveraResizeResponse(
                new GOSElveraFrame(request.Size.Width, request.Size.Height,
                    GOSHostTypes.ResizePossibility.Exact));
            return Task.FromResult(response);
        }
    }
}
