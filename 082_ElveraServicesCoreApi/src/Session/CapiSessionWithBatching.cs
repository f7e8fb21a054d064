/*
 * Wraps another session and passes most calls and events straight through, but gathers alert
 * updates the inner session reports to its listener. It installs itself as the inner session's
 * listener. Each OnAlertsUpdated merges the changes into a pending builder and schedules the
 * batcher, whose Event runs OnFlush to hand the built updates to this object's own Listener.
 * Update cancels a scheduled flush and returns the inner result merged with whatever is pending. A
 * finished text check flushes, and an alert reset cancels and clears. _lock guards the pending
 * builder between the flush callback and callers.
 */
using System;
using System.Collections.Generic;
using Elvera.Common.Parallel.Tasks;
using Elvera.Services.CoreApi.Enums;
using Elvera.Services.CoreApi.Interfaces;
using Elvera.Services.CoreApi.Messages.Feedback;
using Elvera.Services.CoreApi.Models;
using Elvera.Utils;
using Elvera.Utils.CollectionUpdateTracking;
using TextOperation = Elvera.Services.CoreApi.Models.CapiTextOperation;
using Elvera.Utils.Disposable;
using Elvera.Common.Batteries.Events;

namespace Elvera.Services.CoreApi.Session
{
    public sealed class CapiSessionWithBatching : DisposableBase, ICapiSession, ICapiSessionListener
    {
        private readonly ICapiSession _session;
        private readonly object _lock = new object();
        /// <summary>
        /// The 0.1 second window is handed to EventBatcher, whose Schedule, Cancel and Flush calls
        /// below decide when OnFlush runs.
        /// </summary>
        private readonly EventBatcher _batcher = new EventBatcher(TimeSpan.FromSeconds(0.1));
        /// <summary>
        /// Holds alert changes not yet delivered. It is read or written only inside lock(_lock).
        /// </summary>
        private readonly CollectionUpdatesBuilder<Alert> _pendingUpdates = new CollectionUpdatesBuilder<Alert>();

        public CapiSessionWithBatching(ICapiSession session)
        {
            _session = session;
            // Taking over the inner listener slot means outside code must set Listener on this
            // wrapper to get callbacks.
            _session.Listener = this;

            _session.ReadersAttentionReceived += OnReadersAttentionReceived;
            _session.AttentionScoreUpdated += OnAttentionScoreUpdated;
            _session.HeatlinesUpdated += OnHeatlinesUpdated;
            _session.StateChanged += OnStateChanged;
            _session.SduiAddReceived += OnSduiAddReceived;
            _session.SduiRemoveReceived += OnSduiRemoveReceived;
            _session.SduiUpdateReceived += OnSduiUpdateReceived;

            _batcher.Event += OnFlush;

            // Disposal releases the inner session and batcher and unhooks every handler added
            // above.
            DisposeBag.Add(
                _session,
                _batcher,
                Disposable.Create(() =>
                {
                    _session.ReadersAttentionReceived -= OnReadersAttentionReceived;
                    _session.AttentionScoreUpdated -= OnAttentionScoreUpdated;
                    _session.HeatlinesUpdated -= OnHeatlinesUpdated;
                    _session.StateChanged -= OnStateChanged;
                    _session.SduiAddReceived -= OnSduiAddReceived;
                    _session.SduiRemoveReceived -= OnSduiRemoveReceived;
                    _session.SduiUpdateReceived -= OnSduiUpdateReceived;
                }));
        }

        /// <summary>
        /// These events are raised by the private handlers at the end of the class, which re-raise
        /// the inner session's events with this object as the source of subscription.
        /// </summary>
        public event Event<CollectionUpdates<RawHeatline>> HeatlinesUpdated;
        public event Event<float> AttentionScoreUpdated;
        public event Event<SessionState> StateChanged;
        public event Event TextCheckStarted;
        public event Event<bool> TextCheckFinished;

        public event Event<RawAttentionWidget> ReadersAttentionReceived;
        public event Event<SDUIAdd> SduiAddReceived;
        public event Event<SDUIRemove> SduiRemoveReceived;
        public event Event<SDUIUpdate> SduiUpdateReceived;
        /// <summary>
        /// Subscriptions here go straight onto the inner session, so no handler of this class sits
        /// between.
        /// </summary>
        public event Event<string> TextActionReceived
        {
            add => _session.TextActionReceived += value;
            remove => _session.TextActionReceived -= value;
        }

        public event Event<string> CheetahMessageReceived
        {
            add => _session.CheetahMessageReceived += value;
            remove => _session.CheetahMessageReceived -= value;
        }

        public event Event<string> TouchTypistMessageReceived
        {
            add => _session.TouchTypistMessageReceived += value;
            remove => _session.TouchTypistMessageReceived -= value;
        }

        /// <summary>
        /// Receives batched alert updates and forwarded callbacks. Every call is null-conditional,
        /// so leaving it unset just drops them.
        /// </summary>
        public ICapiSessionListener Listener { get; set; }

        public object InternalLockDoNotUseUnlessYouKnowWhatYouAreDoing => _session.InternalLockDoNotUseUnlessYouKnowWhatYouAreDoing;
        public string SessionUuid => _session.SessionUuid;

        public ITask Start()
        {
            return _session.Start();
        }

        public void Stop()
        {
            _session.Stop();
        }

        /// <summary>
        /// Cancelling first keeps a scheduled flush from firing for changes that are about to be
        /// returned here. The pending changes are merged with the synchronous result, and the text
        /// operations pass through untouched.
        /// </summary>
        public (CollectionUpdates<Alert> Updates, IList<TextOperation> TextOperations) Update(string text)
        {
            _batcher.Cancel();
            var (updates, operations) = _session.Update(text);

            lock (_lock)
            {
                _pendingUpdates.Merge(updates);
                return (_pendingUpdates.Build(), operations);
            }
        }

        public void DismissAlert(string alertId)
        {
            _session.DismissAlert(alertId);
        }

        public void AcceptAlert(string alertId, AcceptAlertContext acceptContext)
        {
            _session.AcceptAlert(alertId, acceptContext);
        }

        public void AcknowledgeAlert(string alertId, AcknowledgeAlertContext acknowledgeContext)
        {
            _session.AcknowledgeAlert(alertId, acknowledgeContext);
        }

        public void ViewAlert(string alertId, AlertViewOrigin origin)
        {
            _session.ViewAlert(alertId, origin);
        }

        public void AddToDictionary(string alertId)
        {
            _session.AddToDictionary(alertId);
        }

        public void SendTouchTypistMessage(string json)
        {
            _session.SendTouchTypistMessage(json);
        }

        public void RequestSnippets()
        {  
            _session.RequestSnippets();
        }

        public void SendEmotionFeedback(string emotionName, EmotionFeedbackOption emotionFeedback)
        {
            _session.SendEmotionFeedback(emotionName, emotionFeedback);
        }

        public void SendAutocorrectFeedback(AutocorrectFeedbackOption type, string before, string after, string context)
        {
            _session.SendAutocorrectFeedback(type, before, after, context);
        }

        public void SendSnippetAccepted(string snippetId)
        {
            _session.SendSnippetAccepted(snippetId);
        }

        public void SendTextAction(string json)
        {
            _session.SendTextAction(json);
        }

        public int SendCheetahMessage(string json) => _session.SendCheetahMessage(json);

        void ICapiSessionListener.OnTextCheckStarted()
        {
            Listener?.OnTextCheckStarted();
            TextCheckStarted?.Invoke();
        }

        /// <summary>
        /// Flushes pending alert changes before the finish is reported to Listener and the event
        /// subscribers.
        /// </summary>
        void ICapiSessionListener.OnTextCheckFinished(bool foreign)
        {
            _batcher.Flush();
            Listener?.OnTextCheckFinished(foreign);
            TextCheckFinished?.Invoke(foreign);
        }

        /// <summary>
        /// Pending changes are thrown away because the reset makes them obsolete. Listener is told
        /// only after the builder is cleared.
        /// </summary>
        void ICapiSessionListener.OnAlertsReset()
        {
            _batcher.Cancel();
            lock (_lock)
            {
                _pendingUpdates.Reset();
            }

            Listener?.OnAlertsReset();
        }

        /// <summary>
        /// Updates are not forwarded here. They wait in the builder until a flush or the next
        /// Update call.
        /// </summary>
        void ICapiSessionListener.OnAlertsUpdated(CollectionUpdates<Alert> updates)
        {
            _batcher.Schedule();
            lock (_lock)
            {
                _pendingUpdates.Merge(updates);
            }
        }

        /// <summary>
        /// State, emotion and snippet callbacks go to Listener at once, without batching.
        /// </summary>
        public void OnCapiStateChanged(SessionState sessionState)
        {
            Listener?.OnCapiStateChanged(sessionState);
        }

        public void OnEmotionDetected(RawEmotions rawEmotions)
        {
            Listener?.OnEmotionDetected(rawEmotions);
        }

        public void OnSnippetsReceived(RawSnippets rawSnippets)
        {
            Listener?.OnSnippetsReceived(rawSnippets);
        }

        /// <summary>
        /// The builder is read under the lock, but Listener is called after the lock is released,
        /// so listener code never runs while holding it. Empty results are not reported.
        /// </summary>
        private void OnFlush()
        {
            CollectionUpdates<Alert> updates;
            lock (_lock)
            {
                updates = _pendingUpdates.Build();
            }
            if (!updates.IsEmpty)
            {
                Listener?.OnAlertsUpdated(updates);
            }
        }

        #region Event Handlers for Private Event Subscription

        /// <summary>
        /// Named handlers are used instead of lambdas so the dispose action can unsubscribe the
        /// same delegates.
        /// </summary>
        private void OnReadersAttentionReceived(RawAttentionWidget data)
        {
            ReadersAttentionReceived?.Invoke(data);
        }

        private void OnAttentionScoreUpdated(float data)
        {
            AttentionScoreUpdated?.Invoke(data);
        }

        private void OnHeatlinesUpdated(CollectionUpdates<RawHeatline> data)
        {
            HeatlinesUpdated?.Invoke(data);
        }

        private void OnStateChanged(SessionState state)
        {
            StateChanged?.Invoke(state);
        }

        private void OnSduiAddReceived(SDUIAdd sduiAdd)
        {
            SduiAddReceived?.Invoke(sduiAdd);
        }

        private void OnSduiRemoveReceived(SDUIRemove sduiRemove)
        {
            SduiRemoveReceived?.Invoke(sduiRemove);
        }

        private void OnSduiUpdateReceived(SDUIUpdate sduiUpdate)
        {
            SduiUpdateReceived?.Invoke(sduiUpdate);
        }

        #endregion
    }
}
