/*
 * Holds a title with icon and action URL strings, all written even when null.
 */
using System.Text.Json.Serialization;
namespace Elvera.TextActions.Protocol {
    #region Classes
    public class CallToAction {
        [JsonPropertyName("title")]
        public string Title {get;set;}

        [JsonPropertyName("iconUrl")]
        public string IconUrl {get;set;}

        [JsonPropertyName("actionUrl")]
        public string ActionUrl {get;set;}

        /// <summary>
        /// Nullable so that an unset flag is omitted from output instead of being written as false.
        /// </summary>
        [JsonPropertyName("showLabelNew"), JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public bool? ShowLabelNew {get;set;}
    }
    #endregion
}
