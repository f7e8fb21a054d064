/*
 * Carries generated text as JSON: the plain string, two flags and an untyped delta.
 */
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol {

    public class GeneratedText : TextLike {

        [JsonPropertyName("plain")]
        public string Plain { get; set; }

        [JsonPropertyName("interrupted")]
        public bool Interrupted { get; set; }

        [JsonPropertyName("renderDiff")]
        public bool RenderDiff { get; set; }

        /// <summary>
        /// Typed as object, so reading JSON fills it with a JsonElement.
        /// </summary>
        [JsonPropertyName("delta")]
        public object Delta { get; set; }

    }

}
