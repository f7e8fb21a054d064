/*
 * Declares a handler that raises events to remove alerts, scroll one alert into view, and set or
 * update alert visibility, and that takes a function for applying alerts.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Common.Batteries.Events;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Alerts;
using static Elvera.Gos.Sdk.GOSAlertsTypes;

namespace Elvera.Desktop.WebView.GosHandlers
{
    public interface IAlertsGosHandler
    {
        event Event<IEnumerable<RemoveAlertInfo>> RemoveAlertsEvent;
        event Event<AlertId> ScrollAlertIntoViewEvent;
        event Event<IEnumerable<AlertVisibilityInfo>> SetAlertsVisibilityEvent;
        event Event<IEnumerable<AlertVisibilityInfo>> UpdateAlertsVisibilityEvent;

        /// <summary>
        /// The stored function receives the apply arguments and a cancellation token, and returns a
        /// task for callers to await.
        /// </summary>
        void SetApplyAlertsFunc(Func<ApplyAlertsArgs, CancellationToken, Task> applyAlertsFunc);
    }
}
