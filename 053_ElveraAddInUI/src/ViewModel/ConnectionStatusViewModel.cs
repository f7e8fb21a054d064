/*
 * Turns three session streams (CAPI start, auth session and WebSocket) into bindable connection
 * state for the add-in UI. The constructor merges the streams into one (ShowAsError, Message)
 * pair, and each read-only property is derived from that pair through an
 * ObservableAsPropertyHelper, with an empty message meaning connected. The helpers are gathered
 * into one CompositeDisposable that Dispose releases. ReconnectCommand only emits a new object on
 * the dispatcher scheduler, so anything that reconnects must subscribe to it.
 */
using Elvera.Api.Interfaces;
using Elvera.AddIn.Interfaces;
using ReactiveUI;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Elvera.AddIn.UI.ViewModel
{
    public class ConnectionStatusViewModel : ReactiveObject, IConnectionStatusViewModel
    {
        private readonly CompositeDisposable compositeDisposable;

        private readonly ObservableAsPropertyHelper<bool> isConnected;
        public bool IsConnected => isConnected.Value;

        private readonly ObservableAsPropertyHelper<bool> isNotConnected;
        public bool IsNotConnected => isNotConnected.Value;

        private readonly ObservableAsPropertyHelper<bool> problemConnecting;
        public bool ProblemConnecting => problemConnecting.Value;

        private readonly ObservableAsPropertyHelper<string> errorMessage;
        public string ErrorMessage => errorMessage.Value;

        private readonly ObservableAsPropertyHelper<bool> showAsError;
        public bool ShowAsError => showAsError.Value;

        public ReactiveCommand<Unit, object> ReconnectCommand
        {
            get;
        }

        private readonly ObservableAsPropertyHelper<bool> reconnectCommandVisibility;
        public bool ReconnectCommandVisibility => reconnectCommandVisibility.Value;

        public ConnectionStatusViewModel(
            ISessionConnectionStatus sessionConnectionStatus,
            IScheduler dispatcherScheduler)
        {
            // The null canExecute leaves the command always enabled, and passing
            // dispatcherScheduler delivers its results on that scheduler.
            ReconnectCommand = ReactiveCommand.Create<object>(
                () => new object(),
                null,
                dispatcherScheduler
            );

            // CombineLatest emits nothing until all three sources have produced a value, then
            // re-evaluates on every change. The checks run in priority order and the first match
            // wins: auth in progress, auth active but logged out, CAPI state, then WebSocket
            // state. For example, a logged-in auth session with a started CAPI result yields
            // (false, empty) even while the WebSocket reports closed.
            var fsstatus =
                sessionConnectionStatus.CapiSessionStatus
                    .CombineLatest<SessionStatus<CapiStartResult>, SessionStatus<AuthSessionStatus>, WebSocketConnectionStatus, (bool ShowAsError, string Message)>(
                        sessionConnectionStatus.AuthSessionStatus,
                        sessionConnectionStatus.WebSocketConnectionStatus,
                        (capi, ed, ws) =>
                        {
                            if (ed.IsRequesting)
                            {
                                return ( false, Properties.Resources.EdSessionStatus_LoggingIn );
                            }
                            // The cast to Active relies on IsActive identifying that case of the
                            // session status.
                            if (ed.IsActive && !((SessionStatus<AuthSessionStatus>.Active)ed).Item.AuthStatus.Item.IsAuthLoggedIn)
                            {
                                return ( true, SettingsViewModel.EdAuthStatusToMessage(((SessionStatus<AuthSessionStatus>.Active) ed).Item.AuthStatus, true));
                            }
                            if (capi.IsRequesting)
                            {
                                return ( false, Properties.Resources.CapiSessionStatus_InitializingSession );
                            }
                            if (capi.IsActive)
                            {
                                var r = ((SessionStatus<CapiStartResult>.Active)capi).Item;

                                if (r.IsStarted)
                                {
                                    return ( false, string.Empty );
                                }

                                if (r.IsStartError)
                                {
                                    return ( true, Properties.Resources.WebSocketConnectionStatus_NotConnectedPleaseReconnect );
                                }

                                // A disconnected CAPI result carries no message, so the derived
                                // properties report it as connected.
                                if (r.IsDisconnected)
                                {
                                    return ( false, string.Empty );
                                }
                            }
                            // Reached only when CAPI is neither requesting nor active, or is
                            // active with none of the three start flags set.
                            if (ws.IsWsConnectionClosed)
                            {
                                return ( true, Properties.Resources.WebSocketConnectionStatus_NotConnected );
                            }
                            if (ws.IsWsError)
                            {
                                return ( true, Properties.Resources.WebSocketConnectionStatus_ConnectionError );
                            }
                            return ( false, string.Empty );
                        });

            errorMessage = fsstatus
                .Select(x => x.Message)
                .ToProperty(this, x => x.ErrorMessage);

            // Both IsConnected and IsNotConnected start as true until the combined stream first
            // emits. ProblemConnecting and ShowAsError start as false, and ErrorMessage starts as
            // null.
            isConnected = fsstatus
                .Select(x => string.IsNullOrEmpty(x.Message))
                .ToProperty(this, x => x.IsConnected, initialValue: true);

            isNotConnected = fsstatus
                .Select(x => !string.IsNullOrEmpty(x.Message))
                .ToProperty(this, x => x.IsNotConnected, initialValue: true);

            problemConnecting = fsstatus.Select(x => !string.IsNullOrEmpty(x.Message))
                .ToProperty(this, x => x.ProblemConnecting);

            showAsError = fsstatus.Select(x => x.ShowAsError).ToProperty(this, x => x.ShowAsError);

            // Visibility comes straight from the WebSocket observable rather than from the
            // combined pair, so it can disagree with IsNotConnected.
            reconnectCommandVisibility = sessionConnectionStatus.WebSocketConnectionObservable
                .ToProperty(this, x => x.ReconnectCommandVisibility);

            // Disposing these helpers ends their subscriptions to the session streams.
            compositeDisposable = new CompositeDisposable
            {
                errorMessage,
                isConnected,
                isNotConnected,
                problemConnecting,
                showAsError,
                reconnectCommandVisibility
            };
        }

        public void Dispose()
        {
            compositeDisposable.Dispose();
        }
    }
}
