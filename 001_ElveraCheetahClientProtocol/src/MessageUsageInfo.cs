/*
 * A message whose action is always cheetah:usageInfo, pairing a numeric id with a Usage payload.
 */
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol {

    public class MessageUsageInfo : Message, ProtocolMessage {

        [JsonPropertyName("action")]
        public string Action_ => "cheetah:usageInfo";

        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("usage")]
        public Usage Usage { get; set; }

    }

}
