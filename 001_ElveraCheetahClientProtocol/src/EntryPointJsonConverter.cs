/*
 * Maps each EntryPoint member to and from a fixed camel-case JSON string, so the enum travels by
 * name rather than by its numeric value, and Read and Write use the same five spellings.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol {
    public class EntryPointJsonConverter : JsonConverter<EntryPoint> {
        public override EntryPoint Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options
        ) {
            // Reading through a string means a JSON null gives a null string, which matches no
            // case and ends in the default branch.
            string type = JsonSerializer.Deserialize<string>(ref reader, options);
            switch (type) {
                case "ideation": return EntryPoint.Ideation;
                case "pushRewrite": return EntryPoint.PushRewrite;
                case "quickReply": return EntryPoint.QuickReply;
                case "quickRewrite": return EntryPoint.QuickRewrite;
                case "rewrite": return EntryPoint.Rewrite;
                // Matching is exact and case-sensitive, so "Rewrite" or "quick_reply" is rejected
                // with ArgumentException rather than a JsonException.
                default: throw new ArgumentException($"Bad EntryPoint value: {type}");
            }
        }

        /// <summary>
        /// Each string here mirrors one accepted by Read, so a written value reads back as the same
        /// member.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, EntryPoint value, JsonSerializerOptions options) {
            switch (value) {
                case EntryPoint.Ideation: JsonSerializer.Serialize<string>(writer, "ideation", options); break;
                case EntryPoint.PushRewrite: JsonSerializer.Serialize<string>(writer, "pushRewrite", options); break;
                case EntryPoint.QuickReply: JsonSerializer.Serialize<string>(writer, "quickReply", options); break;
                case EntryPoint.QuickRewrite: JsonSerializer.Serialize<string>(writer, "quickRewrite", options); break;
                case EntryPoint.Rewrite: JsonSerializer.Serialize<string>(writer, "rewrite", options); break;
            }
        }
    }
}
