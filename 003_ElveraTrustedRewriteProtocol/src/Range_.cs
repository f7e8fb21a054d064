/*
 * Pair of integer "begin" and "end" positions sent as a MessagePrime's optional range.
 */
using System.Text.Json.Serialization;

namespace Elvera.TrustedRewrite.Protocol
{
    public class Range_
    {

        [JsonPropertyName("begin")]
        public int Begin { get; set; }

        [JsonPropertyName("end")]
        public int End { get; set; }
    }
}
