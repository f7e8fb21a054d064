/*
 * Holds two integers serialized as "s" and "e" and an optional "type" string; trigger and result
 * messages use it as their textScope.
 */
using System.Text.Json.Serialization;

#nullable enable

namespace Elvera.TouchTypist.Protocol
{
    public class Interval
    {
        // s
        [JsonPropertyName("s")]
        public int S { get; set; }

        // e
        [JsonPropertyName("e")]
        public int E { get; set; }

        // type
        [JsonPropertyName("type")]
        public string? Type_ { get; set; }
    }
}
