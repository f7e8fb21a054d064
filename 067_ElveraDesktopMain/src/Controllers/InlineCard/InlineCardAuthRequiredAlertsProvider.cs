/*
 * Exposes the alert total to the inline card: the constructor subscribes to the renderable-alerts
 * event and relays each firing as AlertCountChanged, and Dispose removes that subscription.
 */
using System;
using Elvera.Common.Batteries.Events;
using Elvera.Desktop.Main.Alerts;
using Elvera.UI.Classic.InlineCard.Interfaces;

namespace Elvera.Desktop.Main.Controllers.InlineCard
{
    public class InlineCardAuthRequiredAlertsProvider : IAlertCountProvider, IDisposable
    {
        private readonly Alerts.Alerts _alerts;

        public InlineCardAuthRequiredAlertsProvider(Alerts.Alerts alerts)
        {
            _alerts = alerts;
            _alerts.RenderableAlertsChanged += OnAlertCountChanged;
        }

        public event Event AlertCountChanged;

        public void Dispose()
        {
            _alerts.RenderableAlertsChanged -= OnAlertCountChanged;
        }

        public int GetTotalAlertCount()
        {
            // Only the Total of the tuple's first item is reported; Item2 is ignored.
            return _alerts.GetAlertCounts().Item1.Total;
        }

        private void OnAlertCountChanged()
        {
            AlertCountChanged?.Invoke();
        }
    }
}
