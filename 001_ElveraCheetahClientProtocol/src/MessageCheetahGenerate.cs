/*
 * Describes a generate request sent as JSON. It carries a prompt, a selected range, a revision
 * number and a compose-or-rephrase type, with outer context and metadata as optional extras.
 */
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    public class MessageCheetahGenerate : Message, ProtocolMessage
    {
        /// <summary>
        /// Getter-only, so the action tag is always written but never set from input.
        /// </summary>
        [JsonPropertyName("action")]
        public string Action_ { get { return "cheetah:generate"; } }

        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("prompt")]
        public Prompt Prompt { get; set; }

        [JsonPropertyName("rev")]
        public int Rev { get; set; }

        [JsonPropertyName("selectedRange")]
        public SelectedRange SelectedRange { get; set; }

        [JsonPropertyName("type")]
        public MessageCheetahGenerateType Type_ { get; set; }

        /// <summary>
        /// Left out of the output while null, as is metadata below.
        /// </summary>
        [JsonPropertyName("outerContext")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public OuterContext OuterContextOptional { get; set; }

        [JsonPropertyName("metadata")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Metadata MetadataOptional { get; set; }
    }
}
