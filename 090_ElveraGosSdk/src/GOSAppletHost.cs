/*
 * Serves as the host side of an applet's calls: each IGOSHost method either answers from the
 * environment, checks and forwards a URL, or turns the request into a .NET event that an owner
 * such as a view controller subscribes to. Every method finishes synchronously and returns a Task
 * that is already complete. Initialize is the only method guarded by state; it moves the host from
 * Created to Loaded once and raises the initial-size event before building its response. Two
 * loggers are kept, one for the host's own errors and one named after the applet for messages the
 * applet logs.
 */
using System;
using System.Threading.Tasks;
using EnumParser;
using LanguageExt;
using static LanguageExt.Prelude;
using static Elvera.Gos.Sdk.GOSHostTypes;
using static Elvera.Gos.Sdk.GOSSharedTypes;

namespace Elvera.Gos.Sdk
{
    public class GOSAppletHost : IGOSHost
    {
        private IGOSLogger _logger;
        /// <summary>
        /// Receives only messages the applet sends through Log; its name joins a fixed prefix with
        /// the applet identifier's raw value.
        /// </summary>
        private IGOSLogger _appletLogger;
        private IGOSEnvironment _environment;

        private enum State
        {
            Created,
            Loaded,
            Terminated
        }

        /// <summary>
        /// Set to Created by the constructor and to Loaded by the first Initialize call, which is
        /// what makes a second call fail.
        /// </summary>
        private State _state;

        public event EventHandler<GOSSize>? GOSAppletHostAppletLoadedWithInitialSize;
        public event EventHandler<GOSSize>? GOSAppletHostRequestResizeFrame;
        public event EventHandler<GOSRect>? GOSAppletHostTriggerSettingsMenuFromRect;
        public event EventHandler? GOSAppletHostRequestClose;
        public event EventHandler? GOSAppletHostStartDragMove;
        public event EventHandler? GOSAppletHostVisuallyReady;

        public GOSAppletHost(IGOSEnvironment environment, GOSAppletIdentifier appletIdentifier)
        {
            _environment = environment;
            _logger = environment.MakeLogger("GOSAppletHost");
            _appletLogger = environment.MakeLogger("IGOSApplet::" + appletIdentifier.RawValue);
            _state = State.Created;
        }

        public Task<GOSNothing> Log(LogRequest request)
        {
            // The level is matched by its name against GOSLogLevel, with Trace passed as the
            // fallback; the file, line and function arguments are fixed literals rather than
            // values taken from the request.
            _appletLogger.Log(
                EnumParser.EnumParser.Parse(request.Level.ToString(), GOSLogLevel.Trace),
                request.Message,
                request.Data,
                "<filename>",
                0,
                "<fn>");
            return Task.FromResult(GOSNothing.Nothing);
        }
        
        public Task<InitializeResponse> Initialize(
            InitializeRequest request)
        {
            // A second call throws before the event fires, so subscribers see the initial size at
            // most once.
            if (_state != State.Created)
            {
                throw new AggregateException("Applet is not in an appropriate state to call Initialize");
            }

            _state = State.Loaded;
                        
            // The request's width and height are put into a new GOSSize so subscribers receive the
            // host's own type rather than the request object.
            var size = new GOSSize(request.InitialSize.Width, request.InitialSize.Height);
            GOSAppletHostAppletLoadedWithInitialSize?.Invoke(this, size);
            
            var hostVersion = "0.1.1";
            var protocolVersions = new ProtocolVersions(
                "0.1",
                "0.1",
                "0.1",
                "0.1",
                "0.1",
                "0.1",
                "0.1",
                "0.1",
                "0.1");
            var platform = Platform.Desktop;
            // The environment name is matched by name against the Environment enum, with Prod as
            // the fallback; client, container and user fields come from IGOSEnvironment, while
            // frame, referrer, debug filter key and user flags are always None.
            var environment = EnumParser.EnumParser.Parse(_environment.Environment, GOSHostTypes.Environment.Prod);
            var clientType = _environment.ClientType;
            var clientVersion = _environment.ClientVersion;
            var containerId = _environment.ContainerId;
            Option<Frame> frame = None;
            var userId = _environment.UserId;
            Option<string> referrer = None;
            Option<string> debugLogsFilterKey = None;
            Option<string[]> userFlags = None;

            return Task.FromResult(new InitializeResponse(
                    hostVersion, 
                    protocolVersions,
                    platform,
                    environment,
                    clientType,
                    clientVersion,
                    containerId,
                    frame,
                    userId,
                    referrer,
                    debugLogsFilterKey,
                    userFlags
                    ));
        }

        public Task<GOSNothing> OpenURL(OpenURLRequest request)
        {
            // Only absolute URIs pass; a relative string such as a bare path fails TryCreate, and
            // the call logs and then throws.
            if (!Uri.TryCreate(request.Url, UriKind.Absolute, out var url))
            {
                _logger.Error("openURL failed to parse URL", new { request.Url });
                throw new Exception("❌ Failed to parse URL");
            }

            // Uri reports the scheme in lowercase, so an uppercase HTTPS prefix still passes,
            // while http, file or any other scheme is logged and rejected with an exception.
            if (url.Scheme != "https")
            {
                _logger.Error("openURL attempted to open illegal URL", new { request.Url });
                throw new Exception("❌ Unable to open URL");
            }

            // A missing IsUpgradeFlowInitiator is treated as false.
            _environment.OpenUrl(url, isUpgradeFlowInitiator: request.IsUpgradeFlowInitiator.IfNone(false));
            
            return Task.FromResult(GOSNothing.Nothing);
        }

        public Task<GOSNothing> ResizeFrame(Elvera.Gos.Sdk.GOSSharedTypes.Size request)
        {
            // Raises the same event as Resize but sends no frame back to the applet.
            GOSAppletHostRequestResizeFrame?.Invoke(this, new GOSSize(request.Width, request.Height));
            return Task.FromResult(GOSNothing.Nothing);
        }

        public Task<GOSNothing> StartDragMove(Option<StartDragMoveRequest> request)
        {
            GOSAppletHostStartDragMove?.Invoke(this, EventArgs.Empty);
            return Task.FromResult(GOSNothing.Nothing);
        }

        public Task<GOSNothing> RequestClose(RequestCloseOptions request)
        {
            GOSAppletHostRequestClose?.Invoke(this, EventArgs.Empty);
            return Task.FromResult(GOSNothing.Nothing);
        }

        public Task<GOSNothing> InteractionReady(InteractionReadyRequest request)
        {
            return Task.FromResult(GOSNothing.Nothing);
        }
        
        public Task<GOSNothing> VisuallyReady(GOSNothing request)
        {
            GOSAppletHostVisuallyReady?.Invoke(this, EventArgs.Empty);
            return Task.FromResult(GOSNothing.Nothing);
        }

        public Task<GOSNothing> TriggerSettingsMenu(TriggerSettingsRequest request)
        {
            // The click target's X, Y, Width and Height are copied field by field into a GOSRect,
            // so the menu can be placed relative to the clicked area.
            GOSAppletHostTriggerSettingsMenuFromRect?.Invoke(this, new GOSRect(request.ClickTarget.X, request.ClickTarget.Y,
                request.ClickTarget.Width, request.ClickTarget.Height));
            return Task.FromResult(GOSNothing.Nothing);
        }

        public Task<ResizeResponse> Resize(ResizeRequest request)
        {
            GOSAppletHostRequestResizeFrame?.Invoke(this, new GOSSize(request.Size.Width, request.Size.Height));
            // Replies with a frame equal to the requested size and ResizePossibility.Both;
            // subscribers are not consulted for the reply, so the response always reports the
            // request as granted.
            return Task.FromResult(new ResizeResponse(new Frame(request.Size.Width, request.Size.Height, ResizePossibility.Both)));
        }
    }
}
