using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using Elvera.Api.Interfaces;
using Elvera.Auth.Data;
using Elvera.Auth.Interfaces;
using Elvera.Batteries;
using Elvera.Logging;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using WebSocketSharp;

namespace Elvera.Api.WebSocket
{
    /// <summary>
    /// The checking websocket (websocket-sharp's client): it connects with the user's auth cookies and the
    /// origin header, reports its state, hands on what it receives, and lets Send wait while the socket is
    /// still opening.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    [Serializable]
    public class WebSocketWrapper : IWebSocketClient
    {
        /// <summary>How long Send waits for a socket that is still opening.</summary>
        internal static readonly TimeSpan OpenTimeout = TimeSpan.FromSeconds(15.0);

        internal string url;

        internal FSharpList<Tuple<string, string>> headers;

        internal bool measureLatency;

        internal ILoggerEx log;

        internal ObservableProperty<WebSocketConnectionStatus> connectionStatus;

        internal Subject<MessageEventArgs> messageReceived;

        internal WebSocketSharp.WebSocket currentWebSocket;

        internal ManualResetEventSlim opened;

        internal bool isDisposed;

        public WebSocketWrapper(string url, FSharpList<Tuple<string, string>> headers, bool measureLatency)
        {
            this.url = url;
            this.headers = headers;
            this.measureLatency = measureLatency;
            this.log = Logging.Logging.GetLogger("Elvera.Api.WebSocket");
            this.connectionStatus = new ObservableProperty<WebSocketConnectionStatus>(WebSocketConnectionStatus.Disconnected, true);
            this.messageReceived = new Subject<MessageEventArgs>();
            this.opened = new ManualResetEventSlim(false);
        }

        IObservableProperty<WebSocketConnectionStatus> IWebSocketClient.ConnectionStatus => this.connectionStatus;

        WebSocketSharp.WebSocket IWebSocketClient.CurrentWebSocket => this.currentWebSocket;

        IObservable<MessageEventArgs> IWebSocketClient.MessageReceived => this.messageReceived;

        IObservable<bool> IWebSocketClient.WebSocketConnectionObservable =>
            this.connectionStatus.Select(status => status.IsConnected).DistinctUntilChanged();

        /// <summary>
        /// Opens a new socket (closing the one before) with the auth cookies; websocket-sharp sends no other
        /// headers, so of the header list only the origin goes with it. The connection runs in the background.
        /// </summary>
        void IWebSocketClient.ConnectAsync(AuthDetails auth, DapiUserData dapi)
        {
            if (this.isDisposed)
                throw new ObjectDisposedException("WebSocketWrapper");
            this.closeCurrent();
            WebSocketSharp.WebSocket ws = new WebSocketSharp.WebSocket(this.url);
            foreach (Tuple<string, string> cookie in AuthDetails.converToCookies(auth.AuthToken, auth.CsrfToken, auth.TDIToken))
                ws.SetCookie(new WebSocketSharp.Net.Cookie(cookie.Item1, cookie.Item2));
            Tuple<string, string> origin = this.headers?.FirstOrDefault(h => string.Equals(h.Item1, "Origin", StringComparison.OrdinalIgnoreCase));
            if (origin != null)
                ws.Origin = origin.Item2;
            ws.OnOpen += (sender, e) =>
            {
                if (!ReferenceEquals(sender, this.currentWebSocket)) return;
                this.log.Debug<string>("Websocket connected to {0}", this.url);
                this.opened.Set();
                this.connectionStatus.Set(WebSocketConnectionStatus.Connected);
            };
            ws.OnMessage += (sender, e) =>
            {
                if (ReferenceEquals(sender, this.currentWebSocket)) this.messageReceived.OnNext(e);
            };
            ws.OnError += (sender, e) =>
            {
                if (!ReferenceEquals(sender, this.currentWebSocket)) return;
                this.log.Warn("Websocket error: {0}", e.Message);
                this.connectionStatus.Set(WebSocketConnectionStatus.NewWsError(e.Message));
            };
            ws.OnClose += (sender, e) =>
            {
                if (!ReferenceEquals(sender, this.currentWebSocket)) return;
                this.log.Debug<ushort>("Websocket closed: {0}", e.Code);
                this.opened.Reset();
                this.connectionStatus.Set(WebSocketConnectionStatus.NewWsConnectionClosed(e.Code));
            };
            this.currentWebSocket = ws;
            this.connectionStatus.Set(WebSocketConnectionStatus.Connecting);
            ws.ConnectAsync();
        }

        void IWebSocketClient.Send(string message)
        {
            WebSocketSharp.WebSocket ws = this.currentWebSocket;
            if (ws == null)
                throw new InvalidOperationException("The websocket is not connected");
            if (!this.opened.Wait(OpenTimeout) || ws.ReadyState != WebSocketState.Open)
                throw new InvalidOperationException("The websocket did not open: " + ws.ReadyState);
            ws.Send(message);
        }

        internal void closeCurrent()
        {
            WebSocketSharp.WebSocket ws = this.currentWebSocket;
            this.currentWebSocket = null;
            this.opened.Reset();
            if (ws != null && ws.ReadyState != WebSocketState.Closed)
                ws.CloseAsync(CloseStatusCode.Away);
        }

        void IDisposable.Dispose()
        {
            if (this.isDisposed) return;
            this.isDisposed = true;
            this.closeCurrent();
            this.connectionStatus.Set(WebSocketConnectionStatus.Disconnected);
            this.messageReceived.OnCompleted();
        }
    }
}
