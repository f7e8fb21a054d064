/*
 * A voice style made of a button toggle, a list of tone toggles and MaxTones, an int that stays
 * zero when the JSON omits it.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    public class Style
    {
        [JsonPropertyName("button")]
        public Toggle Button { get; set; }

        [JsonPropertyName("tones")]
        public IList<Toggle> Tones { get; set; }

        [JsonPropertyName("maxTones")]
        public int MaxTones { get; set; }
    }
}
