using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    // Message type sent by the server to initialize (or update) user data (settings and usage counter). It's sent once after establishing the main connection to the server.
    public class MessageSetUserState : Message, ServerMessage, ProtocolMessage
    {
        /// <summary>
        /// Fixed action name for the user state update.
        /// </summary>
        [JsonPropertyName("action")]
        public string Action_ => "cheetah:setUserState";

        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("state")]
        public UserState State { get; set; }
    }
}
