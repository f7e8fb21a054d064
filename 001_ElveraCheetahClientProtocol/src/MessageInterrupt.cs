using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    // Message type sent by the client to send a user interrupt signal (allows to abort pending requests).
    public class MessageInterrupt : Message, ClientMessage, ProtocolMessage
    {
        /// <summary>
        /// Fixed action name; it is written out on every serialization and cannot be set.
        /// </summary>
        [JsonPropertyName("action")]
        public string Action_ => "cheetah:interrupt";

        [JsonPropertyName("id")]
        public int Id { get; set; }

        /// <summary>
        /// Names the prompt whose pending request the interrupt is meant to abort.
        /// </summary>
        [JsonPropertyName("promptId")]
        public int PromptId { get; set; }
    }
}
