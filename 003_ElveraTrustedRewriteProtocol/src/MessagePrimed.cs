/*
 * Server-side message returning an integer "trustedRangeId" alongside the id; MessageJsonConverter
 * picks this class when "action" equals "trusted_rewrite:primed", and a null debugInfo is not
 * written.
 */
using System.Text.Json.Serialization;

namespace Elvera.TrustedRewrite.Protocol
{
    public class MessagePrimed : Message, ServerMessage, ProtocolMessage
    {

        [JsonPropertyName("action")]
        public string Action_ { get { return "trusted_rewrite:primed"; } }

        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("debugInfo")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public Json DebugInfoOptional { get; set; }

        [JsonPropertyName("trustedRangeId")]
        public int TrustedRangeId { get; set; }
    }
}
