using Elvera.Domain.TextChecking.Alerts;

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
    }
}
