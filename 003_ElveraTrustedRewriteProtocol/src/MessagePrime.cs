/*
 * Client-side message carrying a revision number, a rewrite string and an optional range; the
 * constant "action" selects this class when MessageJsonConverter reads it.
 */
using System.Text.Json.Serialization;

namespace Elvera.TrustedRewrite.Protocol
{
    public class MessagePrime : Message, ClientMessage, ProtocolMessage
    {

        [JsonPropertyName("action")]
        public string Action_ { get { return "trusted_rewrite:prime"; } }

        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("debugInfo")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public Json DebugInfoOptional { get; set; }

        [JsonPropertyName("rev")]
        public int Rev { get; set; }

        [JsonPropertyName("rewrite")]
        public string Rewrite { get; set; }

        /// <summary>
        /// Left out of output when null, so a MessagePrime without a range writes no "range" key.
        /// </summary>
        [JsonPropertyName("range")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public Range_ Range_Optional { get; set; }
    }
}
