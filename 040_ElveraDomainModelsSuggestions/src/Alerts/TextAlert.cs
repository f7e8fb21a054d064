using System.Collections.Generic;
using Elvera.Common.Data;
using Elvera.Domain.Models.SDUI;
using Elvera.Domain.TextChecking.Alerts;
using LanguageExt;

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

        /// <summary>
        /// Where the alert's range starts and ends in the text; None while the service hasn't
        /// placed it.
        /// </summary>
        public Option<int> Begin { get; init; }

        public Option<int> End { get; init; }

        /// <summary>
        /// The part of the text that is underlined.
        /// </summary>
        public Range HighlightRange { get; init; }

        /// <summary>
        /// The card the service described for the alert, when it sent one.
        /// </summary>
        public Option<SDUIComponent> Sdui { get; init; }
    }
}
