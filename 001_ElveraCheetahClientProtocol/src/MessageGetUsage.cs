/*
 * A message whose action is always cheetah:getUsage, with a caller-set numeric id.
 */
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol {

    public class MessageGetUsage : Message, ProtocolMessage {

        [JsonPropertyName("action")]
        public string Action_ => "cheetah:getUsage";

        [JsonPropertyName("id")]
        public int Id { get; set; }

    }

}
