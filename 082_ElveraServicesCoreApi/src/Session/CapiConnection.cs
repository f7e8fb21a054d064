using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Logging;
using Elvera.Common.Parallel.Tasks;
using Elvera.Services.CoreApi.Interfaces;
using Elvera.Services.CoreApi.Messages;
using Elvera.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Elvera.Services.CoreApi.Session
{
    /// <summary>
    /// One websocket to the checking service at the settings' address, opened with the cookies the
    /// container holds for it. Messages go out as camelCase JSON without null members; every JSON
    /// object that comes in is handed on. What happens on the socket is counted by the metric
    /// tracker.
    /// </summary>
    public class CapiConnection : ICapiConnection
    {
        private static readonly TimeSpan ConnectionTimeout = TimeSpan.FromSeconds(30);

        private static readonly JsonSerializerSettings _serializerSettings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore,
        };

        private static readonly ILogger _logger = LoggingManager.GetLogger<CapiConnection>();

        /// <summary>
        /// Open connections of this process, reported with each new one.
        /// </summary>
        private static int _openConnections;

        private readonly ICapiSettingsProvider _settings;
        private readonly ICapiMetricTracker _metricTracker;
        private readonly CookieContainer _cookieContainer;
        private readonly ITaskRunner _taskRunner;
        private readonly object _lock = new object();
        private readonly CancellationTokenSource _timeoutCts = new CancellationTokenSource();

        private readonly System.Collections.Generic.Queue<string> _outgoing = new System.Collections.Generic.Queue<string>();

        private ICapiWebSocket _webSocket;
        private int _lastMessageId;
        private bool _isOpen;
        private bool _isClosed;

        public CapiConnection(ICapiSettingsProvider settings, ICapiMetricTracker metricTracker, CookieContainer cookieContainer, ITaskRunner taskRunner)
        {
            _settings = settings;
            _metricTracker = metricTracker;
            _cookieContainer = cookieContainer;
            _taskRunner = taskRunner;
        }

        public event Event Opened;
        public event Event<CloseEvent> Closed;
        public event Event<JObject> MessageReceived;

        public void Open()
        {
            var url = _settings.CapiUrl;
            var webSocket = new WebSocketSharp.WebSocket(url.ToString());
            // The container keys cookies by http(s) address, so the socket's address is asked as one.
            var cookieUri = new UriBuilder(url) { Scheme = url.Scheme == "wss" ? "https" : "http" }.Uri;
            foreach (Cookie cookie in _cookieContainer.GetCookies(cookieUri))
            {
                webSocket.SetCookie(new WebSocketSharp.Net.Cookie(cookie.Name, cookie.Value));
            }

            lock (_lock)
            {
                _webSocket = new WebSocketAdapter(webSocket);
                _webSocket.OnOpen += OnOpen;
                _webSocket.OnMessage += OnMessage;
                _webSocket.OnError += OnError;
                _webSocket.OnClose += OnClose;
            }

            _webSocket.ConnectAsync();
            WatchConnectionTimeout();
        }

        public void Close()
        {
            lock (_lock)
            {
                if (_webSocket == null || _isClosed)
                {
                    return;
                }
            }

            _webSocket.CloseAsync(WebSocketSharp.CloseStatusCode.Normal);
            OnClose(new CloseEvent((ushort)WebSocketSharp.CloseStatusCode.Normal, "closed by client"));
        }

        public int Send(CapiMessage message)
        {
            message.Id = Interlocked.Increment(ref _lastMessageId);
            var json = JsonConvert.SerializeObject(message, _serializerSettings);
            lock (_lock)
            {
                _outgoing.Enqueue(json);
                if (_outgoing.Count > 1)
                {
                    return message.Id;
                }
            }

            SendNext(json);
            return message.Id;
        }

        /// <summary>
        /// The socket sends each message on a thread of its own, so the next one goes only when the
        /// one before has been sent: revisions reach the service in order.
        /// </summary>
        private void SendNext(string json)
        {
            _webSocket.SendAsync(json, sent =>
            {
                if (!sent)
                {
                    _logger.Warn("A message was not sent: {0}", json);
                }

                string next = null;
                lock (_lock)
                {
                    _outgoing.Dequeue();
                    if (_outgoing.Count > 0)
                    {
                        next = _outgoing.Peek();
                    }
                }

                if (next != null)
                {
                    SendNext(next);
                }
            });
        }

        public void Dispose()
        {
            Close();
            _timeoutCts.Cancel();
            _webSocket?.Dispose();
        }

        private void WatchConnectionTimeout()
        {
            _taskRunner.Delay(ConnectionTimeout, _timeoutCts.Token).ContinueWith(delay =>
            {
                bool timedOut;
                lock (_lock)
                {
                    timedOut = delay.Result == DelayResult.Elapsed && !_isOpen && !_isClosed;
                }

                if (timedOut)
                {
                    _metricTracker.ConnectionTimeout();
                    Close();
                }
            }, TaskScheduler.Default);
        }

        private void OnOpen()
        {
            lock (_lock)
            {
                if (_isClosed)
                {
                    return;
                }

                _isOpen = true;
            }

            _timeoutCts.Cancel();
            _metricTracker.Connected(Interlocked.Increment(ref _openConnections));
            Opened?.Invoke();
        }

        private void OnMessage(MessageEvent messageEvent)
        {
            JObject message;
            try
            {
                message = JObject.Parse(messageEvent.Data);
            }
            catch (JsonReaderException e)
            {
                _logger.Warn(e, "Not a JSON object: {0}", messageEvent.Data);
                return;
            }

            // The service tells of a failed call with an "error" message.
            if ((string)message["action"] == "error")
            {
                _metricTracker.CapiErrorMessage();
            }

            MessageReceived?.Invoke(message);
        }

        private void OnError(ErrorEvent errorEvent)
        {
            _logger.Warn("Checking websocket error: {0}", errorEvent.Message);
            _metricTracker.WebSocketError();
        }

        private void OnClose(CloseEvent closeEvent)
        {
            bool wasOpen;
            lock (_lock)
            {
                if (_isClosed)
                {
                    return;
                }

                _isClosed = true;
                wasOpen = _isOpen;
                _isOpen = false;
            }

            if (wasOpen)
            {
                Interlocked.Decrement(ref _openConnections);
            }

            _metricTracker.Disconnected(closeEvent.Code);
            Closed?.Invoke(closeEvent);
        }
    }
}
