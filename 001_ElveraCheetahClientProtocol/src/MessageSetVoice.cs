using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    // Message type sent by the client to notify that the client has selected a different voice configuration (e.g. user changed Style or Tones voice settings). If client requested voice configuration profiles (<code>profiles</code>) then the selected combination must come from the proposed profiles.
    public class MessageSetVoice : Message, ClientMessage, ProtocolMessage
    {
        /// <summary>
        /// Fixed action name for a voice selection change.
        /// </summary>
        [JsonPropertyName("action")]
        public string Action_ => "cheetah:setVoice";

        [JsonPropertyName("id")]
        public int Id { get; set; }

        /// <summary>
        /// If profiles were offered, the style and tones chosen here must come from one of them.
        /// </summary>
        [JsonPropertyName("voice")]
        public Voice Voice { get; set; }
    }
}
