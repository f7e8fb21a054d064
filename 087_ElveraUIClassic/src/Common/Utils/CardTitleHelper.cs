using Elvera.Domain.Models.Suggestions;

namespace Elvera.UI.Classic.Common.Utils {
    /// <summary>
    /// The title a card shows for an alert.
    /// </summary>
    public static class CardTitleHelper {
        /// <summary>
        /// A tone alert is titled by its tone (its emoji shows beside it); any other alert by its
        /// own title.
        /// </summary>
        public static string ConstructCardTitle(AdditionalAlertFields fields) =>
            fields.Tone.IfNone(fields.Title ?? string.Empty);
    }
}
