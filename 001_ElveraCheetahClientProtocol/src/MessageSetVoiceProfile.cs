using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    // Message type sent by the client to change client voice profile, send available voice configuration profiles and/or to optionally change role.
    public class MessageSetVoiceProfile : Message, ClientMessage, ProtocolMessage
    {
        [JsonPropertyName("action")]
        public string Action_ => "cheetah:setVoiceProfile";

        [JsonPropertyName("id")]
        public int Id { get; set; }

        /// <summary>
        /// The optional fields are left out when null, so the client sends only the parts it
        /// changes.
        /// </summary>
        [JsonPropertyName("role")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public string Role { get; set; }

        [JsonPropertyName("isEnabledByDefault")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public bool? IsEnabledByDefault { get; set; }

        [JsonPropertyName("profiles")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public AvailableVoiceProfiles ProfilesOptional { get; set; }
    }
}
