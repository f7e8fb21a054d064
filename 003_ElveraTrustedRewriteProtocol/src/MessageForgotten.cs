/*
 * Server-side message with only an id and optional "debugInfo"; its constant "action" value is
 * what MessageJsonConverter matches to read it back.
 */
using System.Text.Json.Serialization;

namespace Elvera.TrustedRewrite.Protocol
{
    public class MessageForgotten : Message, ServerMessage, ProtocolMessage
    {

        [JsonPropertyName("action")]
        public string Action_ { get { return "trusted_rewrite:forgotten"; } }

        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("debugInfo")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public Json DebugInfoOptional { get; set; }
    }
}
