using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    // Message type sent by the client to request the user state.
    public class MessageGetUserState : Message, ClientMessage, ProtocolMessage
    {
        /// <summary>
        /// The action name is a fixed read-only value, so it is always written out and only
        /// identifies this message type on the wire.
        /// </summary>
        [JsonPropertyName("action")]
        public string Action_ => "cheetah:getUserState";

        [JsonPropertyName("id")]
        public int Id { get; set; }
    }
}
