/*
 * Holds the alerts to apply and whether they use the long form. Both are set once in the
 * constructor and are read-only after that.
 */
using System.Collections.Generic;
using static Elvera.Gos.Sdk.GOSAlertsTypes;

namespace Elvera.Desktop.WebView.GosHandlers
{
    public class ApplyAlertsArgs
    {
        public ApplyAlertsArgs(IEnumerable<ApplyAlertInfo> alerts, bool isLongForm)
        {
            Alerts = alerts;
            IsLongForm = isLongForm;
        }

        public IEnumerable<ApplyAlertInfo> Alerts { get; }
        public bool IsLongForm { get; }
    }
}
