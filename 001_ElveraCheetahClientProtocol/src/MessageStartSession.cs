/*
 * Client message that opens a session, carrying the entry point, a revision, the selected range
 * and, only when set, outer context, a state blob and metadata.
 */
using System;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol {
    public class MessageStartSession : Message, ClientMessage, ProtocolMessage {
        [JsonPropertyName("action")]
        public string Action_ { get { return "cheetah:startSession"; } }

        [JsonPropertyName("id")]
        public Int32 Id { get; set; }

        [JsonPropertyName("rev")]
        public Int32 Rev { get; set; }

        /// <summary>
        /// Goes out as a camel-case string through EntryPointJsonConverter.
        /// </summary>
        [JsonPropertyName("entryPoint")]
        public EntryPoint EntryPoint { get; set; }

        /// <summary>
        /// Has no ignore condition, so a null range is written as JSON null.
        /// </summary>
        [JsonPropertyName("selectedRange")]
        public TextRange SelectedRange { get; set; }

        /// <summary>
        /// Omitted while null, so the server gets no outerContext key at all.
        /// </summary>
        [JsonPropertyName("outerContext")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public OuterContext OuterContextOptional { get; set; }

        /// <summary>
        /// Only null counts as the default here, so an empty string is still written.
        /// </summary>
        [JsonPropertyName("stateBlob")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public string StateBlob { get; set; }

        [JsonPropertyName("metadata")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Metadata MetadataOptional { get; set; }
    }
}
