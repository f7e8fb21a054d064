/*
 * Client-side message whose fixed "action" string routes it through MessageJsonConverter, carrying
 * an id and a "trustedRangeId"; "debugInfo" is omitted from output when null.
 */
using System.Text.Json.Serialization;

namespace Elvera.TrustedRewrite.Protocol
{
    public class MessageForget : Message, ClientMessage, ProtocolMessage
    {

        [JsonPropertyName("action")]
        public string Action_ { get { return "trusted_rewrite:forget"; } }

        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("debugInfo")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public Json DebugInfoOptional { get; set; }

        [JsonPropertyName("trustedRangeId")]
        public int TrustedRangeId { get; set; }
    }
}
