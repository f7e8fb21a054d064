/*
 * Keeps the attached field's alerts from the checking session's updates. Renderable alerts are
 * held in one collection and plan-hidden alerts in a dictionary keyed by raw id, both guarded by
 * one lock. Update and Reset rebuild that state, then raise change events after the lock is
 * released. The card actions report to the session where they have a session call, then drop the
 * alert locally through Remove. The show flag changes what the filtered views return, and both
 * flags raise RenderableAlertsChanged only when they actually flip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DynamicData;
using Elvera.Common.Batteries.Events;
using Elvera.Desktop.Attachment.EditField;
using Elvera.Domain.Models.SDUI;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Alerts;
using Elvera.Domain.TextChecking.Suggestions;
using Elvera.Domain.TextChecking.Suggestions.Feedback;
using Elvera.Services.CoreApi.Enums;
using Elvera.Services.CoreApi.Interfaces;
using Elvera.Services.CoreApi.Messages.Feedback;
using Elvera.Utils.CollectionUpdateTracking;
using LanguageExt;
using CapiAlert = Elvera.Services.CoreApi.Models.Alert;

namespace Elvera.Desktop.Main.Alerts
{
    /// <summary>
    /// The attached field's alerts: kept from what its checking session reports, shown or hidden
    /// as the overlay's mode asks, and acted on by the cards, which edits the field and tells the
    /// session.
    /// </summary>
    public sealed class Alerts : IAlerts
    {
        private static readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Guards _all and _hidden; the show flags and SelectedAlertId are read and written without
        /// it.
        /// </summary>
        private readonly object _lock = new object();
        private readonly IEditFieldController _editField;
        private readonly ICapiSession _session;
        /// <summary>
        /// Plan-hidden alerts keyed by the session's raw string id, not AlertId; Update drops an
        /// entry when the session removes that id.
        /// </summary>
        private readonly Dictionary<string, HiddenAlert> _hidden = new Dictionary<string, HiddenAlert>();
        /// <summary>
        /// Reassigned to the result of every Update call on it, and to a new empty collection on
        /// Reset.
        /// </summary>
        private IRenderableAlertCollection _all = new OptimizedRenderableAlertCollection();
        private bool _isShown = true;
        /// <summary>
        /// Only stored and exposed; the filtered views below do not look at it.
        /// </summary>
        private bool _areMutedShown;

        public Alerts(IEditFieldController editField, ICapiSession session)
        {
            _editField = editField;
            _session = session;
        }

        public event Event RenderableAlertsChanged;

        public event Event HiddenAlertsChanged;

        public event Event<Suggestion> SuggestionApplied;

        /// <summary>
        /// The alert the cards show and the underline marks as current.
        /// </summary>
        public event Event<RenderableAlert, AlertRelativePosition> CurrentAlertChanged;

        /// <summary>
        /// Set by SetCurrentAlert and cleared by Remove when the selected alert is dropped; Update
        /// and Reset leave it as it is.
        /// </summary>
        public Option<AlertId> SelectedAlertId { get; private set; }

        /// <summary>
        /// Whether the underlines show (not in the disabled mode).
        /// </summary>
        public bool IsShown => _isShown;

        public bool AreMutedShown => _areMutedShown;

        /// <summary>
        /// Returns the current collection reference, read under the lock.
        /// </summary>
        public IRenderableAlertCollection AllRenderableAlerts
        {
            get
            {
                lock (_lock)
                {
                    return _all;
                }
            }
        }

        public IRenderableAlertCollection RegularAlerts => Where(alert => !alert.Fields.IsToneImprovement);

        public IRenderableAlertCollection ToneImprovementAlerts => Where(alert => alert.Fields.IsToneImprovement);

        public IReadOnlyList<HiddenAlert> HiddenAlerts
        {
            get
            {
                lock (_lock)
                {
                    // A new list of the values, taken under the lock, so callers can enumerate it
                    // while Update changes the dictionary.
                    return _hidden.Values.ToList();
                }
            }
        }

        /// <summary>
        /// The shown alerts by category, and how many alerts the user's plan hides.
        /// </summary>
        public (AlertCounts Visible, int Hidden) GetAlertCounts() => (AlertCounts.Of(RegularAlerts), HiddenAlerts.Count);

        /// <summary>
        /// Takes what the session reports: new, moved and removed alerts.
        /// </summary>
        public void Update(CollectionUpdates<CapiAlert> updates)
        {
            // Set by either loop so HiddenAlertsChanged fires only when the dictionary was
            // touched; RenderableAlertsChanged fires after every update, even an empty one.
            var hiddenChanged = false;
            lock (_lock)
            {
                var changes = new ChangeSet<RenderableAlert, AlertId>();
                // Removals come first and each id is tried in both stores; an id unknown to _all
                // adds no change.
                foreach (var removed in updates.Removed)
                {
                    hiddenChanged |= _hidden.Remove(removed);
                    var id = new AlertId(removed);
                    if (_all.TryFindAlert(id, out var alert))
                    {
                        changes.Add(new Change<RenderableAlert, AlertId>(ChangeReason.Remove, id, alert));
                    }
                }

                foreach (var alert in updates.Added.Values.Concat(updates.Updated.Values))
                {
                    // A hidden alert goes only to the dictionary and is skipped for the renderable
                    // collection.
                    if (CapiAlertConverter.IsHidden(alert))
                    {
                        _hidden[alert.Id] = CapiAlertConverter.ToHiddenAlert(alert);
                        hiddenChanged = true;
                        continue;
                    }

                    var renderable = CapiAlertConverter.ToRenderableAlert(alert);
                    // An id already in _all yields an Update that carries the previous alert,
                    // otherwise an Add; _all itself changes only once, after the whole batch.
                    var reason = _all.TryFindAlert(renderable.Id, out var previous) ? ChangeReason.Update : ChangeReason.Add;
                    changes.Add(reason == ChangeReason.Update
                        ? new Change<RenderableAlert, AlertId>(reason, renderable.Id, renderable, previous)
                        : new Change<RenderableAlert, AlertId>(reason, renderable.Id, renderable));
                }

                _all = _all.Update(changes);
            }

            // Raised after the lock is released, so handlers run without it held.
            RenderableAlertsChanged?.Invoke();
            if (hiddenChanged)
            {
                HiddenAlertsChanged?.Invoke();
            }
        }

        /// <summary>
        /// The session dropped every alert (a new text, a reconnection).
        /// </summary>
        public void Reset()
        {
            lock (_lock)
            {
                _all = new OptimizedRenderableAlertCollection();
                _hidden.Clear();
            }

            RenderableAlertsChanged?.Invoke();
            HiddenAlertsChanged?.Invoke();
        }

        public bool ApplySuggestion(RenderableAlert alert, Suggestion suggestion)
        {
            // The field is edited first; if that fails, nothing is reported to the session and the
            // alert stays.
            if (!_editField.Replace(suggestion.Range, suggestion.Replacement))
            {
                return false;
            }

            // The accepted alternative is the suggestion's position in a text alert's list, and 0
            // for the other case. A suggestion not in the list gives -1, which Math.Max turns into
            // 0. For suggestions [a, b, c], applying c sends 2.
            var index = alert.Match(textAlert => textAlert.Suggestions.ToList().IndexOf(suggestion), _ => 0);
            _session.AcceptAlert(alert.Id.Value, new AcceptAlertAlternative(Math.Max(0, index)));
            Remove(alert);
            SuggestionApplied?.Invoke(suggestion);
            return true;
        }

        public void Dismiss(RenderableAlert alert, FeedbackOrigin? origin)
        {
            _session.DismissAlert(alert.Id.Value);
            Remove(alert);
        }

        /// <summary>
        /// Only drops the alert here; the session is not told, so a later update for the same id
        /// adds it again.
        /// </summary>
        public void Skip(RenderableAlert alert) => Remove(alert);

        public void AddToDictionary(RenderableAlert alert)
        {
            _session.AddToDictionary(alert.Id.Value);
            Remove(alert);
        }

        public void Acknowledge(RenderableAlert alert, bool wasAcknowledged)
        {
            // The session is told either way; the alert leaves the list only when wasAcknowledged
            // is true.
            _session.AcknowledgeAlert(alert.Id.Value, new AcknowledgeOtherAlertContext());
            if (wasAcknowledged)
            {
                Remove(alert);
            }
        }

        /// <summary>
        /// Reports the key-point flag and leaves the alert in place.
        /// </summary>
        public void MarkKeyPoint(RenderableAlert alert, bool isKeyPoint) =>
            _session.AcknowledgeAlert(alert.Id.Value, new AcknowledgeTakeawayAlertContext(isKeyPoint));

        /// <summary>
        /// The alert's card came into view.
        /// </summary>
        public void Viewed(RenderableAlert alert, FeedbackOrigin origin) => _session.ViewAlert(alert.Id.Value, AlertViewOrigin.Assistant);

        /// <summary>
        /// The checking session carries no card actions, so they go to the log.
        /// </summary>
        public void Notify(string controlId, string actionType) => _logger.Debug("Card action {0} on {1}", actionType, controlId);

        /// <summary>
        /// Removes the alerts whose card the given SDUI root built.
        /// </summary>
        public void RemoveCard(SDUIComponentId sduiRootId)
        {
            // The matches are copied to a list first because each Remove reassigns _all and raises
            // RenderableAlertsChanged, once per alert.
            foreach (var alert in AllRenderableAlerts.Where(alert => alert.Sdui.Exists(card => card.Id == sduiRootId)).ToList())
            {
                Remove(alert);
            }
        }

        /// <summary>
        /// A card that failed to show; the checking session carries no such report, so it goes to the log.
        /// </summary>
        public void SendSduiDebugReport(string alertId, string errorMessage) =>
            _logger.Error("Card of alert {0} failed: {1}", alertId, errorMessage);

        /// <summary>
        /// Nothing checks that the alert is still in the collection; the selection is set and the
        /// event raised even for the same alert again.
        /// </summary>
        public void SetCurrentAlert(RenderableAlert alert, AlertRelativePosition position = AlertRelativePosition.Current)
        {
            SelectedAlertId = alert.Id;
            CurrentAlertChanged?.Invoke(alert, position);
        }

        public void ShowAllAlerts() => SetShown(true);

        public void HideAllAlerts() => SetShown(false);

        public void ShowMutedAlerts() => SetMutedShown(true);

        public void HideMutedAlerts() => SetMutedShown(false);

        /// <summary>
        /// Changes no state; it only asks listeners of hidden alerts to refresh.
        /// </summary>
        public void HideOnlyHiddenAlerts() => HiddenAlertsChanged?.Invoke();

        private void SetShown(bool isShown)
        {
            // Raises only on an actual flip, so repeated show or hide calls stay silent.
            if (_isShown != isShown)
            {
                _isShown = isShown;
                RenderableAlertsChanged?.Invoke();
            }
        }

        private void SetMutedShown(bool areShown)
        {
            if (_areMutedShown != areShown)
            {
                _areMutedShown = areShown;
                RenderableAlertsChanged?.Invoke();
            }
        }

        private void Remove(RenderableAlert alert)
        {
            lock (_lock)
            {
                var changes = new ChangeSet<RenderableAlert, AlertId>();
                // An alert already gone yields an empty change set, yet the collection is still
                // updated and the event still raised.
                if (_all.TryFindAlert(alert.Id, out var stored))
                {
                    changes.Add(new Change<RenderableAlert, AlertId>(ChangeReason.Remove, alert.Id, stored));
                }

                _all = _all.Update(changes);
            }

            // Clears the selection when it pointed at the removed alert, so the selection does not
            // outlive it.
            if (SelectedAlertId.Exists(id => id == alert.Id))
            {
                SelectedAlertId = Option<AlertId>.None;
            }

            RenderableAlertsChanged?.Invoke();
        }

        /// <summary>
        /// When underlines are off, both filtered views are empty. RegularAlerts,
        /// ToneImprovementAlerts and the visible counts then drop to zero while AllRenderableAlerts
        /// keeps every alert.
        /// </summary>
        private IRenderableAlertCollection Where(Func<RenderableAlert, bool> predicate) =>
            new OptimizedRenderableAlertCollection(_isShown ? AllRenderableAlerts.Where(predicate) : Enumerable.Empty<RenderableAlert>());
    }
}
