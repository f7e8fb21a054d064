/*
 * Integer start and end pair, serialized as JSON fields start and end.
 */
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    public class SelectedRange
    {
        [JsonPropertyName("start")]
        public int Start { get; set; }

        [JsonPropertyName("end")]
        public int End { get; set; }
    }
}
