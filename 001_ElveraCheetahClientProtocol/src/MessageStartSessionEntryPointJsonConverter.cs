/*
 * Maps MessageStartSessionEntryPoint to and from the camelCase JSON strings ideation, quickReply,
 * quickRewrite and rewrite, instead of the enum's default numeric form. Read and Write use the
 * same four spellings, so any member written reads back as itself.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol {

    public class MessageStartSessionEntryPointJsonConverter : JsonConverter<MessageStartSessionEntryPoint> {

        public override MessageStartSessionEntryPoint Read(
            ref Utf8JsonReader reader, Type typeToConvert,
            JsonSerializerOptions options
        ) {

            // The token must be a JSON string; a null token gives a null string, which falls to
            // the default branch.
            string s = JsonSerializer.Deserialize<string>(ref reader, options);

            // Matching is case-sensitive, so "Rewrite" or "quick_reply" is rejected.
            switch (s) {
                case "ideation":
                    return MessageStartSessionEntryPoint.Ideation;
                case "quickReply":
                    return MessageStartSessionEntryPoint.QuickReply;
                case "quickRewrite":
                    return MessageStartSessionEntryPoint.QuickRewrite;
                case "rewrite":
                    return MessageStartSessionEntryPoint.Rewrite;
                default:
                    // Unknown text throws ArgumentException, not JsonException, and the message
                    // names the bad value.
                    throw new ArgumentException(string.Format("Bad MessageStartSessionEntryPoint value: {0}", s));
            }

        }

        public override void Write(
            Utf8JsonWriter writer, MessageStartSessionEntryPoint value,
            JsonSerializerOptions options
        ) {

            switch (value) {
                case MessageStartSessionEntryPoint.Ideation:
                    JsonSerializer.Serialize(writer, "ideation", options);
                    break;
                case MessageStartSessionEntryPoint.QuickReply:
                    JsonSerializer.Serialize(writer, "quickReply", options);
                    break;
                case MessageStartSessionEntryPoint.QuickRewrite:
                    JsonSerializer.Serialize(writer, "quickRewrite", options);
                    break;
                case MessageStartSessionEntryPoint.Rewrite:
                    JsonSerializer.Serialize(writer, "rewrite", options);
                    break;
            }

        }

    }

}
