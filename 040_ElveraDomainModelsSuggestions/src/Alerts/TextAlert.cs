using System.Collections.Generic;
using Elvera.Domain.TextChecking.Alerts;

namespace Elvera.Domain.Models.Suggestions {
    /// <summary>
    /// An alert on a range of the text, with the suggestions that would fix it (the first one is
    /// the preferred).
    /// </summary>
    public class TextAlert {
        public TextAlert(AlertId id, AdditionalAlertFields fields, IReadOnlyList<Suggestion> suggestions) {
            Id = id;
            Fields = fields;
            Suggestions = suggestions;
        }

        public AlertId Id { get; }

        public AdditionalAlertFields Fields { get; }

        public IReadOnlyList<Suggestion> Suggestions { get; }
    }
}
