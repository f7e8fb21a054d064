/*
 * Tracks how many applications of each alert ID are in progress, and records a session metric when
 * text changes while any are active. Callers pair EnterInspectionSection with
 * LeaveInspectionSection for the same ID, and a missing ID makes both do nothing. The counts live
 * in a concurrent dictionary shared by all three methods.
 */
using System.Collections.Concurrent;
using LanguageExt;
using Elvera.Common.Logging;
using Elvera.Desktop.Core.Model.Interface;
using Elvera.Desktop.Core.Utils;
using Elvera.Desktop.Domain.Shared;

namespace Elvera.Desktop.Gnar
{
    public class ApplyPipelineInspector
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<ApplyPipelineInspector>();

        private readonly IBusinessMetricTracker _businessMetricTracker;

        /// <summary>
        /// Maps each alert ID to its enters not yet matched by a leave.
        /// </summary>
        private readonly ConcurrentDictionary<string, int> _currentAlertsBeingApplied = new ConcurrentDictionary<string, int>();

        public ApplyPipelineInspector(IBusinessMetricTracker businessMetricTracker)
        {
            _businessMetricTracker = businessMetricTracker;
        }

        public void EnterInspectionSection(Option<string> alertId)
        {
            alertId.IfSome(
                id =>
                    _currentAlertsBeingApplied.AddOrUpdate(
                        id,
                        1,
                        (_, count) =>
                        {
                            _logger.Debug($"Trying to apply alert with ID '{id}' that is already in process of application.");
                            // A repeat enter before a leave raises the count, for example from 1
                            // to 2, so one leave keeps the ID tracked.
                            return count + 1;
                        })
                );
        }

        public void LeaveInspectionSection(Option<string> alertId)
        {
            alertId.IfSome(
                id =>
                {
                    // A leave with no prior enter adds the ID at 0, which is then removed just
                    // below.
                    var newCount = _currentAlertsBeingApplied.AddOrUpdate(id, 0, (k, count) => count - 1);
                    if (newCount <= 0)
                    {
                        _currentAlertsBeingApplied.TryRemove(id, out var _);
                    }
                });
        }

        public void HandleTextChangeDetected()
        {
            if (_currentAlertsBeingApplied.Count > 0)
            {
                var alertsIds = string.Join(",", _currentAlertsBeingApplied.Keys);
                _logger.Debug($"[TextChangeWhileAlertApplicationCount] Text change detected while alert(s) ({alertsIds}) application was in progress. Potential situation for text corruption.");
                // Increments once per detected change, however many alerts are in progress.
                _businessMetricTracker.SessionMetrics.TextChangeWhileAlertApplicationCount.Increment();
            }
        }
    }
}
