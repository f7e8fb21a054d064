using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    // Message type sent by the server to send result of a user-generated request (sent via <code>cheetah:setContext</code> or <code>cheetah:invalidateContext</code>).
    public class MessageResult : Message, ServerMessage, ProtocolMessage
    {
        /// <summary>
        /// Fixed action name; every result carries it whatever optional fields are set.
        /// </summary>
        [JsonPropertyName("action")]
        public string Action_ => "cheetah:result";

        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("promptId")]
        public int PromptId { get; set; }

        [JsonPropertyName("usage")]
        public Usage Usage { get; set; }

        /// <summary>
        /// This and the optional fields below are left out when null, so a result may carry any
        /// subset of metadata, context, error and text.
        /// </summary>
        [JsonPropertyName("metadata")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Metadata MetadataOptional { get; set; }

        [JsonPropertyName("context")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Context ContextOptional { get; set; }

        [JsonPropertyName("error")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Error ErrorOptional { get; set; }

        [JsonPropertyName("text")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public GeneratedText TextOptional { get; set; }

        /// <summary>
        /// Generated text replacement intended for the voice pipeline. If it isn't specified, voice pipeline may use others fields to generate appropriate voice text.
        /// </summary>
        [JsonPropertyName("withVoiceText")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public GeneratedText WithVoiceTextOptional { get; set; }

        /// <summary>
        /// Indicates that when explanation voice output is disabled, generated text replacement shouldn't be used (<code>context.text</code> or <code>context.withVoiceText</code>). The client should rather show it as a regular message (as it's done when a regular result is received).
        /// </summary>
        [JsonPropertyName("showVoiceTextByDefault")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public bool? ShowVoiceTextByDefault { get; set; }

        /// <summary>
        /// A null list is omitted, but an empty list is still written as an empty array.
        /// </summary>
        [JsonPropertyName("references")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public IList<Reference> References { get; set; }

        [JsonPropertyName("changesSummary")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public MessageResultChangesSummary ChangesSummary { get; set; }
    }

    /// <summary>
    /// Summary of changes, written only when set; the description is a list of separate lines.
    /// </summary>
    public class MessageResultChangesSummary
    {
        [JsonPropertyName("title")]
        public string Title { get; set; }

        [JsonPropertyName("description")]
        public IList<string> Description { get; set; }
    }
}
