/*
 * A selectable option, used for style buttons and tones, described by an icon URL, a label and a
 * description, each a plain string.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    public class Toggle
    {
        [JsonPropertyName("iconUrl")]
        public string IconUrl { get; set; }

        [JsonPropertyName("label")]
        public string Label { get; set; }

        [JsonPropertyName("description")]
        public string Description { get; set; }
    }
}
