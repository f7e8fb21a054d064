using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Logging;
using Elvera.Common.Parallel.Tasks;
using Elvera.Services.Auth;
using Elvera.Services.CoreApi.Enums;
using Elvera.Services.CoreApi.Interfaces;
using Elvera.Services.CoreApi.Messages;
using Elvera.Services.CoreApi.Messages.Feedback;
using Elvera.Services.CoreApi.Models;
using Elvera.Services.CoreApi.Utils;
using Elvera.Utils;
using Elvera.Utils.CollectionUpdateTracking;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Elvera.Services.CoreApi.Session
{
    /// <summary>
    /// The checking of one text over a connection from the provider. The session starts with
    /// "start"; each change of the text is committed as the next revision and sent as "submit_ot".
    /// The service answers a revision with its alerts, removals and "finished" (and tones, a
    /// heatmap, server-built cards), naming the revision they were made for; the session moves
    /// them over the edits made since. A local edit moves or drops the open alerts at once. When
    /// the connection drops, the session connects again after a pause, starts anew and sends the
    /// whole text again as revision 0 ("Resumed"). Listener callbacks and events run under the
    /// session's lock.
    /// </summary>
    public class CapiSession : ICapiSession
    {
        private static readonly TimeSpan ReconnectDelay = TimeSpan.FromSeconds(2);
        private static readonly TimeSpan SubmitOtTimeout = TimeSpan.FromSeconds(30);

        private static readonly JsonSerializer _serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
        });

        private static readonly ILogger _logger = LoggingManager.GetLogger<CapiSession>();

        /// <summary>
        /// The card components Elvera.SDUI.Core reads, by their "type".
        /// </summary>
        private static readonly SDUIFeatures _sduiFeatures = new SDUIFeatures("1", "1", new[]
        {
            "text", "strongAlertRef", "column", "row", "block", "scroll", "list", "icon", "image", "button", "count",
            "alternativeChoice", "slider", "alternativeSlider",
        });

        private readonly IAuthController _authController;
        private readonly ICapiSettingsProvider _settings;
        private readonly ICapiMetricTracker _metricTracker;
        private readonly CookieContainer _cookieContainer;
        private readonly ITaskRunner _taskRunner;
        private readonly ICapiConnectionProvider _connectionProvider;

        private readonly object _lock = new object();
        private readonly FSM<SessionState, Transition> _fsm;
        private readonly UpdateQueueOld _queue = new UpdateQueueOld();
        private readonly List<Alert> _alerts = new List<Alert>();
        private readonly List<RawHeatline> _heatlines = new List<RawHeatline>();
        private readonly HashSet<int> _pendingSubmits = new HashSet<int>();
        private readonly string _documentId = Guid.NewGuid().ToString();

        private ICapiConnection _connection;
        private TaskCompletionSource<bool> _started;
        private int _startMessageId;
        private int _lastSubmittedRevision = -1;

        public CapiSession(IAuthController authController, ICapiSettingsProvider settings, ICapiMetricTracker metricTracker,
            CookieContainer cookieContainer, ITaskRunner taskRunner, ICapiConnectionProvider connectionProvider)
        {
            _authController = authController;
            _settings = settings;
            _metricTracker = metricTracker;
            _cookieContainer = cookieContainer;
            _taskRunner = taskRunner;
            _connectionProvider = connectionProvider;

            _fsm = new FSM<SessionState, Transition>(_lock);
            _fsm.AddState(SessionState.Idle).AddTransition(Transition.Connect, SessionState.Connecting);
            var connecting = _fsm.AddState(SessionState.Connecting);
            connecting.AddTransition(Transition.Started, SessionState.Active);
            connecting.AddTransition(Transition.ConnectionLost, SessionState.Reconnecting);
            _fsm.AddState(SessionState.Active).AddTransition(Transition.ConnectionLost, SessionState.Reconnecting);
            var reconnecting = _fsm.AddState(SessionState.Reconnecting);
            reconnecting.AddTransition(Transition.Started, SessionState.Resumed);
            reconnecting.OnEnter = _ => ReconnectLater();
            _fsm.AddState(SessionState.Resumed).AddTransition(Transition.ConnectionLost, SessionState.Reconnecting);
            _fsm.AddState(SessionState.Stopped);
            foreach (var state in new[] { SessionState.Idle, SessionState.Connecting, SessionState.Active, SessionState.Reconnecting, SessionState.Resumed })
            {
                _fsm.AddState(state).AddTransition(Transition.Stop, SessionState.Stopped);
            }

            _fsm.StartFrom(SessionState.Idle);
        }

        private enum Transition
        {
            Connect,
            Started,
            ConnectionLost,
            Stop,
        }

        public event Event<CollectionUpdates<RawHeatline>> HeatlinesUpdated;
        public event Event<float> AttentionScoreUpdated;
        public event Event<SessionState> StateChanged;
        public event Event TextCheckStarted;
        public event Event<bool> TextCheckFinished;
        public event Event<RawAttentionWidget> ReadersAttentionReceived;
        public event Event<SDUIAdd> SduiAddReceived;
        public event Event<SDUIRemove> SduiRemoveReceived;
        public event Event<SDUIUpdate> SduiUpdateReceived;
        public event Event<string> TouchTypistMessageReceived;
        public event Event<string> TextActionReceived;
        public event Event<string> CheetahMessageReceived;

        public ICapiSessionListener Listener { get; set; }

        public object InternalLockDoNotUseUnlessYouKnowWhatYouAreDoing => _lock;

        public string SessionUuid { get; private set; }

        private bool IsStarted => _fsm.TryGetCurrentState(out var state) && (state == SessionState.Active || state == SessionState.Resumed);

        public async ITask Start()
        {
            Task started;
            lock (_lock)
            {
                if (!Transit(Transition.Connect))
                {
                    throw new InvalidOperationException("The session has been started before.");
                }

                _started = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                started = _started.Task;
                Connect();
            }

            await started;
        }

        public void Stop()
        {
            lock (_lock)
            {
                if (!Transit(Transition.Stop))
                {
                    return;
                }

                _started?.TrySetCanceled();
                _connection?.Close();
            }
        }

        public void Dispose()
        {
            Stop();
            lock (_lock)
            {
                _connection?.Dispose();
            }
        }

        public (CollectionUpdates<Alert> Updates, IList<CapiTextOperation> TextOperations) Update(string text)
        {
            lock (_lock)
            {
                var operations = _queue.UpdateText(text);
                if (operations == null)
                {
                    return (new CollectionUpdates<Alert>(), new List<CapiTextOperation>());
                }

                var updates = AlertUpdateUtils.UpdateAlertList(_alerts, operations);
                var heatlineUpdates = HeatmapUpdateUtils.UpdateHeatlineList(_heatlines, operations);
                if (!heatlineUpdates.IsEmpty)
                {
                    HeatlinesUpdated?.Invoke(heatlineUpdates);
                }

                SubmitPending();
                return (updates, operations);
            }
        }

        public void DismissAlert(string alertId)
        {
            SendAlertFeedback(alertId, new FeedbackMessage { Type = "IGNORE" }, removesAlert: true);
        }

        public void AcceptAlert(string alertId, AcceptAlertContext acceptContext)
        {
            var message = new FeedbackMessage { Type = "ACCEPTED" };
            switch (acceptContext)
            {
                case AcceptAlertText acceptText:
                    message.Replacement = acceptText.Text;
                    break;
                case AcceptAlertAlternative acceptAlternative:
                    message.AlternativeIndex = acceptAlternative.AlternativeIndex;
                    break;
            }

            SendAlertFeedback(alertId, message, removesAlert: true);
        }

        public void AcknowledgeAlert(string alertId, AcknowledgeAlertContext acknowledgeContext)
        {
            var message = new FeedbackMessage { Type = "ACKNOWLEDGED" };
            if (acknowledgeContext is AcknowledgeTakeawayAlertContext takeaway)
            {
                message.IsLikelyToRead = takeaway.IsLikelyToRead;
            }

            SendAlertFeedback(alertId, message, removesAlert: false);
        }

        public void ViewAlert(string alertId, AlertViewOrigin origin)
        {
            SendAlertFeedback(alertId, new FeedbackMessage { Type = "VIEWED", Origin = origin }, removesAlert: false);
        }

        /// <summary>
        /// The word is the alert's highlighted text.
        /// </summary>
        public void AddToDictionary(string alertId)
        {
            lock (_lock)
            {
                var alert = _alerts.Find(a => a.Id == alertId);
                if (alert == null)
                {
                    return;
                }

                SendIfStarted(new AddToDictionaryMessage { Word = alert.HighlightText ?? alert.Text });
                RemoveAlert(alertId);
            }
        }

        public void RequestSnippets()
        {
            lock (_lock)
            {
                SendIfStarted(new GetSnippetsMessage());
            }
        }

        public void SendEmotionFeedback(string emotionName, EmotionFeedbackOption emotionFeedback)
        {
            lock (_lock)
            {
                SendIfStarted(new FeedbackMessage
                {
                    Type = emotionFeedback == EmotionFeedbackOption.Positive ? "EMOTION_LIKE" : "EMOTION_DISLIKE",
                    Emotion = emotionName,
                });
            }
        }

        public void SendAutocorrectFeedback(AutocorrectFeedbackOption type, string before, string after, string context)
        {
            lock (_lock)
            {
                SendIfStarted(new FeedbackMessage
                {
                    Type = type == AutocorrectFeedbackOption.Accepted ? "AUTOCORRECT_ACCEPTED" : "AUTOCORRECT_REVERTED",
                    Before = before,
                    After = after,
                    Context = context,
                });
            }
        }

        public void SendSnippetAccepted(string snippetId)
        {
            lock (_lock)
            {
                SendIfStarted(new FeedbackMessage { Type = "SNIPPET_ACCEPTED", SnippetId = snippetId });
            }
        }

        // Both protocols' messages go out the same way (see TextActionMessage).
        public void SendTouchTypistMessage(string json) => SendTextAction(json);

        public void SendTextAction(string json)
        {
            lock (_lock)
            {
                SendIfStarted(new TextActionMessage(JObject.Parse(json)));
            }
        }

        public int SendCheetahMessage(string json)
        {
            lock (_lock)
            {
                return IsStarted ? _connection.Send(new TextActionMessage(JObject.Parse(json))) : 0;
            }
        }

        private bool Transit(Transition transition)
        {
            if (!_fsm.TransitionWith(transition, out var state))
            {
                return false;
            }

            StateChanged?.Invoke(state);
            Listener?.OnCapiStateChanged(state);
            return true;
        }

        /// <summary>
        /// Makes a new connection the current one; events of connections before it are ignored.
        /// </summary>
        private void Connect()
        {
            var connection = _connectionProvider.CreateConnection(_settings, _metricTracker, _cookieContainer, _taskRunner);
            _connection = connection;
            connection.Opened += () => OnOpened(connection);
            connection.Closed += closeEvent => OnClosed(connection, closeEvent);
            connection.MessageReceived += message => OnMessage(connection, message);
            connection.Open();
        }

        private void ReconnectLater()
        {
            _taskRunner.Delay(ReconnectDelay).ContinueWith(_ =>
            {
                lock (_lock)
                {
                    if (_fsm.TryGetCurrentState(out var state) && state == SessionState.Reconnecting)
                    {
                        _connection?.Dispose();
                        Connect();
                    }
                }
            }, TaskScheduler.Default);
        }

        private void OnOpened(ICapiConnection connection)
        {
            lock (_lock)
            {
                if (connection == _connection)
                {
                    _startMessageId = connection.Send(new StartMessage { Docid = _documentId, SduiFeatures = _sduiFeatures });
                }
            }
        }

        private void OnClosed(ICapiConnection connection, CloseEvent closeEvent)
        {
            lock (_lock)
            {
                if (connection != _connection)
                {
                    return;
                }

                _logger.Info("Checking connection closed: {0} {1}", closeEvent.Code, closeEvent.Reason);
                _pendingSubmits.Clear();
                Transit(Transition.ConnectionLost);
            }
        }

        private void OnMessage(ICapiConnection connection, JObject message)
        {
            lock (_lock)
            {
                if (connection != _connection)
                {
                    return;
                }

                var action = (string)message["action"];
                switch (action)
                {
                    case "start":
                        OnStarted(message);
                        break;
                    case "submit_ot":
                        _pendingSubmits.Remove((int?)message["id"] ?? -1);
                        break;
                    case "alert":
                        OnAlert(message.ToObject<Alert>(_serializer));
                        break;
                    case "remove":
                        RemoveAlert((string)message["id"]);
                        break;
                    case "finished":
                        OnFinished(message);
                        break;
                    case "emotions":
                        Listener?.OnEmotionDetected(message.ToObject<RawEmotions>(_serializer));
                        break;
                    case "heatmap":
                        OnHeatmap(message.ToObject<RawHeatmap>(_serializer));
                        break;
                    case "readers_attention":
                        ReadersAttentionReceived?.Invoke(message.ToObject<RawAttentionWidget>(_serializer));
                        break;
                    case "sdui_add":
                        SduiAddReceived?.Invoke(System.Text.Json.JsonSerializer.Deserialize<SDUIAdd>(message.ToString()));
                        break;
                    case "sdui_update":
                        SduiUpdateReceived?.Invoke(System.Text.Json.JsonSerializer.Deserialize<SDUIUpdate>(message.ToString()));
                        break;
                    case "sdui_remove":
                        SduiRemoveReceived?.Invoke(System.Text.Json.JsonSerializer.Deserialize<SDUIRemove>(message.ToString()));
                        break;
                    case "get_snippets_list":
                        Listener?.OnSnippetsReceived(message.ToObject<RawSnippets>(_serializer));
                        break;
                    case "error":
                        _logger.Warn("The checking service reported an error: {0}", message.ToString(Formatting.None));
                        break;
                    case string touchTypist when touchTypist.StartsWith("touch_typist:"):
                        TouchTypistMessageReceived?.Invoke(message.ToString(Formatting.None));
                        break;
                    case string textAction when textAction.StartsWith("text_actions:"):
                        TextActionReceived?.Invoke(message.ToString(Formatting.None));
                        break;
                    case string cheetah when cheetah.StartsWith("cheetah:"):
                        CheetahMessageReceived?.Invoke(message.ToString(Formatting.None));
                        break;
                    default:
                        _metricTracker.UnknownAction(action);
                        break;
                }
            }
        }

        private void OnStarted(JObject message)
        {
            if ((int?)message["id"] != _startMessageId)
            {
                return;
            }

            SessionUuid = (string)message["sid"];
            var resumed = _fsm.TryGetCurrentState(out var state) && state == SessionState.Reconnecting;
            if (!Transit(Transition.Started))
            {
                return;
            }

            // A new service session knows no text and no alerts: both start again from empty.
            if (resumed)
            {
                _alerts.Clear();
                _heatlines.Clear();
                _queue.Reset();
                _lastSubmittedRevision = -1;
                Listener?.OnAlertsReset();
            }

            _started?.TrySetResult(true);
            SubmitPending();
        }

        /// <summary>
        /// Commits the text changed since the last commit and sends it as the next revision.
        /// </summary>
        private void SubmitPending()
        {
            if (!IsStarted)
            {
                return;
            }

            var changeset = _queue.Commit();
            if (changeset == null)
            {
                return;
            }

            _lastSubmittedRevision = changeset.Value.Version;
            var id = _connection.Send(new SubmitOtMessage { Rev = changeset.Value.Version, Operations = changeset.Value.Operations });
            _pendingSubmits.Add(id);
            WatchSubmit(id);
            Listener?.OnTextCheckStarted();
            TextCheckStarted?.Invoke();
        }

        private void WatchSubmit(int id)
        {
            _taskRunner.Delay(SubmitOtTimeout).ContinueWith(_ =>
            {
                lock (_lock)
                {
                    if (_pendingSubmits.Remove(id))
                    {
                        _metricTracker.SubmitOtTimeout();
                    }
                }
            }, TaskScheduler.Default);
        }

        /// <summary>
        /// The edits made after the given revision, or null when the queue no longer holds it.
        /// </summary>
        private List<CapiTextOperation> EditsSince(int revision)
        {
            try
            {
                return _queue.GetTextOperations(revision);
            }
            catch (InvalidOperationException)
            {
                _logger.Debug("Revision {0} is no longer held", revision);
                return null;
            }
        }

        private void OnAlert(Alert alert)
        {
            var edits = EditsSince(alert.Rev);
            if (edits == null)
            {
                return;
            }

            var box = new UpdateBox<Alert>(alert);
            try
            {
                AlertUpdateUtils.UpdateAlert(ref box, edits);
            }
            catch (AlertUpdateUtils.AlertNoLongerValidException)
            {
                return;
            }

            alert = box.Current;
            var updates = new CollectionUpdatesBuilder<Alert>();
            var index = _alerts.FindIndex(a => a.Id == alert.Id);
            if (index >= 0)
            {
                _alerts[index] = alert;
                updates.Update(alert.Id, alert);
            }
            else
            {
                _alerts.Add(alert);
                updates.Add(alert.Id, alert);
            }

            Listener?.OnAlertsUpdated(updates.Build());
        }

        private void RemoveAlert(string alertId)
        {
            if (_alerts.RemoveAll(a => a.Id == alertId) == 0)
            {
                return;
            }

            var updates = new CollectionUpdatesBuilder<Alert>();
            updates.Remove(alertId);
            Listener?.OnAlertsUpdated(updates.Build());
        }

        private void OnFinished(JObject message)
        {
            var revision = (int?)message["rev"] ?? -1;
            try
            {
                _queue.Finish(revision);
            }
            catch (InvalidOperationException)
            {
                _logger.Debug("Finished revision {0} is no longer held", revision);
            }

            // Only the latest revision's end means the text as it stands has been checked.
            if (revision == _lastSubmittedRevision)
            {
                var foreign = (bool?)message["foreign"] ?? false;
                Listener?.OnTextCheckFinished(foreign);
                TextCheckFinished?.Invoke(foreign);
            }
        }

        /// <summary>
        /// Heatlines of the heatmap's revision are moved over the edits since; those an edit
        /// invalidates are left out.
        /// </summary>
        private void OnHeatmap(RawHeatmap heatmap)
        {
            var edits = EditsSince(heatmap.Revision);
            if (edits == null)
            {
                return;
            }

            var updates = new CollectionUpdatesBuilder<RawHeatline>();
            foreach (var id in heatmap.Remove)
            {
                if (_heatlines.RemoveAll(h => h.Id == id) > 0)
                {
                    updates.Remove(id.ToString());
                }
            }

            foreach (var incoming in heatmap.Update.Concat(heatmap.Add))
            {
                var box = new UpdateBox<RawHeatline>(incoming);
                try
                {
                    HeatmapUpdateUtils.UpdateHeatline(ref box, edits);
                }
                catch (HeatmapUpdateUtils.HeatlineNoLongerValidException)
                {
                    continue;
                }

                var heatline = box.Current;
                var index = _heatlines.FindIndex(h => h.Id == heatline.Id);
                if (index >= 0)
                {
                    _heatlines[index] = heatline;
                    updates.Update(heatline.Id.ToString(), heatline);
                }
                else
                {
                    _heatlines.Add(heatline);
                    updates.Add(heatline.Id.ToString(), heatline);
                }
            }

            var built = updates.Build();
            if (!built.IsEmpty)
            {
                HeatlinesUpdated?.Invoke(built);
            }

            AttentionScoreUpdated?.Invoke(heatmap.AttentionScore);
        }

        private void SendAlertFeedback(string alertId, FeedbackMessage message, bool removesAlert)
        {
            lock (_lock)
            {
                message.AlertId = alertId;
                SendIfStarted(message);
                if (removesAlert)
                {
                    RemoveAlert(alertId);
                }
            }
        }

        private void SendIfStarted(CapiMessage message)
        {
            if (IsStarted)
            {
                _connection.Send(message);
            }
            else
            {
                _logger.Debug("Not started; {0} is not sent", message.GetType().Name);
            }
        }
    }
}
