using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    // Message type sent by the server to notify that the current context is invalidated and isn't usable for further requests.
    public class MessageInvalidateContext : Message, ServerMessage, ProtocolMessage
    {
        /// <summary>
        /// Fixed action name that tags this server notification on the wire.
        /// </summary>
        [JsonPropertyName("action")]
        public string Action_ => "cheetah:invalidateContext";

        [JsonPropertyName("id")]
        public int Id { get; set; }
    }
}
