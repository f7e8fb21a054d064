using System.Collections.Generic;
using Elvera.Desktop.Main.Alerts.SuperAlerts;
using Elvera.Domain.Models.SDUI;
using Elvera.Domain.TextChecking.Alerts;
using LanguageExt;

namespace Elvera.Domain.Models.Suggestions {
    /// <summary>
    /// An alert about the whole text rather than a range of it (an appeal, a notice), with no
    /// suggestions.
    /// </summary>
    public class SuperAlert {
        public SuperAlert(AlertId id, AdditionalAlertFields fields) {
            Id = id;
            Fields = fields;
        }

        public AlertId Id { get; }

        public AdditionalAlertFields Fields { get; }

        public IReadOnlyList<SubAlert> SubAlerts { get; init; } = new SubAlert[0];

        public Option<SDUIComponent> Sdui { get; init; }
    }
}
