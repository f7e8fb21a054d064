using System;
using Elvera.Api.Interfaces;
using Elvera.Batteries;

namespace Elvera.Api
{
    /// <summary>The states of a checking session's parts: its websocket, its auth session and its CAPI session.</summary>
    public partial class SessionConnectionStatus
    {
        public SessionConnectionStatus(ISpellcheckingSession spellcheckingSession)
        {
            this.spellcheckingSession = spellcheckingSession;
        }

        IObservableProperty<WebSocketConnectionStatus> ISessionConnectionStatus.WebSocketConnectionStatus =>
            this.spellcheckingSession.CapiSession.CapiClient.WebSocket.ConnectionStatus;

        IObservableProperty<SessionStatus<AuthSessionStatus>> ISessionConnectionStatus.AuthSessionStatus =>
            this.spellcheckingSession.CapiSession.AuthSession.SessionStatus;

        IObservableProperty<SessionStatus<CapiStartResult>> ISessionConnectionStatus.CapiSessionStatus =>
            this.spellcheckingSession.CapiSession.SessionStatus;

        IObservable<bool> ISessionConnectionStatus.WebSocketConnectionObservable =>
            this.spellcheckingSession.WebSocketConnectionObservable;
    }
}
