using System;
using System.Reactive.Linq;
using Elvera.Api.Data;
using Elvera.Api.Interfaces;
using Elvera.Auth.Data;
using Elvera.Batteries;
using Elvera.Batteries.Errors;
using Elvera.Json;
using Elvera.Logging;
using Elvera.Spellchecking.Sessions;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using CallResult = Elvera.Batteries.Errors.Result<Elvera.Json.JsonValue, System.Tuple<System.Tuple<string, Elvera.Json.JsonValue>[], Elvera.Json.JsonValue>>;

namespace Elvera.Api.SessionManagement
{
    /// <summary>
    /// A checking session on its own websocket: started once, inside the auth session, the first time work
    /// runs in it ("start", then the container id as an "option"); the work then runs with the started
    /// state. A start error, a bad session or an abnormal close of the socket ends it: the work throws, and
    /// the status shows StartError or Disconnected.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    [Serializable]
    public class CapiSession : ICapiSession
    {
        internal ICapiClient commonApi;

        internal string docId;

        internal string clientName;

        internal string clientSubtype;

        internal string clientVersion;

        internal IAuthSession authSession;

        internal string containerId;

        internal FSharpOption<Goals> goals;

        internal CheckingToggles checkingToggles;

        internal ILoggerEx log;

        internal ObservableProperty<SessionStatus<CapiStartResult>> capiSession;

        internal Lazy<FSharpAsync<CapiStartResult>> currentSession;

        internal IDisposable disconnects;

        internal bool isDisposed;

        public CapiSession(FSharpFunc<Unit, ICapiClient> capiClientFactory, string docId, string clientName, string clientSubtype, string clientVersion,
            IAuthSession authSession, string containerId, FSharpOption<Goals> goals, CheckingToggles checkingToggles)
        {
            this.commonApi = capiClientFactory.Invoke(null);
            this.docId = docId;
            this.clientName = clientName;
            this.clientSubtype = clientSubtype;
            this.clientVersion = clientVersion;
            this.authSession = authSession;
            this.containerId = containerId;
            this.goals = goals;
            this.checkingToggles = checkingToggles;
            this.log = Logging.Logging.GetLogger("Elvera.Api.CapiSession");
            this.capiSession = new ObservableProperty<SessionStatus<CapiStartResult>>(SessionStatus<CapiStartResult>.Inactive, true);
            this.currentSession = new Lazy<FSharpAsync<CapiStartResult>>(this.startOnce);
            this.disconnects = this.commonApi.WebSocket.ConnectionStatus.ObserveChanges
                .Where(new SessionFlowClosures.IsAbnormalClose().Invoke)
                .Subscribe(new SessionFlowClosures.DisconnectHandler(this).Invoke);
        }

        /// <summary>Starts the session in the background the first time it is asked for; later asks share that start.</summary>
        internal FSharpAsync<CapiStartResult> startOnce()
        {
            this.capiSession.Set(SessionStatus<CapiStartResult>.NewRequesting(null));
            System.Threading.Tasks.Task<CapiStartResult> started = FSharpAsync.StartAsTask(
                ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new SessionFlowClosures.StartSessionWithRecovery(this)), null, null);
            return FSharpAsync.AwaitTask(started);
        }

        internal FSharpAsync<CallResult> start(Elvera.Auth.Interfaces.AuthDetails auth, AuthUserData userData, DapiUserData dapi)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new SessionFlowClosures.SendStartRequestSafe(this, auth, userData, dapi));
        }

        internal FSharpAsync<CallResult> sendOption(string name, string value)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new SessionFlowClosures.SendOptionRequest(this, name, value));
        }

        internal FSharpAsync<CallResult> sendContainerId(CallResult startReply)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new SessionFlowClosures.SendContainerIdIfPresent(this, startReply));
        }

        /// <summary>The session ends in this state: later work sees it instead of starting again.</summary>
        internal void switchTo(CapiStartResult mode)
        {
            this.currentSession = new Lazy<FSharpAsync<CapiStartResult>>(() =>
                ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new SessionFlowClosures.ReturnMode(mode)));
            this.capiSession.Set(SessionStatus<CapiStartResult>.NewActive(mode));
        }

        internal void tryCloseWebSocket()
        {
            try
            {
                // Closed as "going away": a close of our own is no disconnection of the session.
                this.commonApi.WebSocket.CurrentWebSocket?.CloseAsync(WebSocketSharp.CloseStatusCode.Away);
            }
            catch (Exception e)
            {
                this.log.WarnException("Cannot close the websocket", e);
            }
        }

        FSharpAsync<T> IClientSession<CapiSessionState, CapiStartResult, CapiSessionError>.ExecuteIn<T>(FSharpFunc<CapiSessionState, FSharpAsync<SessionResult<T, CapiSessionError>>> comp)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new SessionFlowClosures.DisposedCheckedRun<T>(this, comp));
        }

        IObservableProperty<SessionStatus<CapiStartResult>> IClientSession<CapiSessionState, CapiStartResult, CapiSessionError>.SessionStatus => this.capiSession;

        ICapiClient ICapiSession.CapiClient => this.commonApi;

        IAuthSession ICapiSession.AuthSession => this.authSession;

        void IDisposable.Dispose()
        {
            if (this.isDisposed) return;
            this.isDisposed = true;
            this.disconnects.Dispose();
            this.commonApi.Dispose();
        }
    }
}
