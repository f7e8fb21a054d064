using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    // Message type sent by the server to notify that the current context changed and / or to send a progress message (while considering new context).
    public class MessageSetContext : Message, ServerMessage, ProtocolMessage
    {
        /// <summary>
        /// Fixed action name; the same message carries a context change and progress text.
        /// </summary>
        [JsonPropertyName("action")]
        public string Action_ => "cheetah:setContext";

        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("promptId")]
        public int PromptId { get; set; }

        [JsonPropertyName("context")]
        public Context Context { get; set; }

        [JsonPropertyName("usage")]
        public Usage Usage { get; set; }

        /// <summary>
        /// Omitted when null, so a message with no progress text only updates the context and
        /// usage.
        /// </summary>
        [JsonPropertyName("progressMessage")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public string ProgressMessage { get; set; }
    }
}
