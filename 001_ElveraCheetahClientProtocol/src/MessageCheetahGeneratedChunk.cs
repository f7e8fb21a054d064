/*
 * Describes a streamed chunk message: one token of generated text, tied through PromptId to the
 * prompt it answers, with a fixed action tag and metadata omitted while null.
 */
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    public class MessageCheetahGeneratedChunk : Message, ProtocolMessage
    {
        [JsonPropertyName("action")]
        public string Action_ { get { return "cheetah:generatedChunk"; } }

        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("promptId")]
        public int PromptId { get; set; }

        [JsonPropertyName("token")]
        public string Token { get; set; }

        [JsonPropertyName("metadata")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Metadata MetadataOptional { get; set; }
    }
}
