/*
 * Converts PostApplySuppressMode to and from the four upper-case strings "ALL",
 * "ONLY_CORRECTNESS", "CORRECTNESS_AND_CALLIOPE" and "NONE". The switches in Read and Write must
 * give each member the same text so a written value reads back as the same member. Read is
 * case-sensitive and turns any other string into an ArgumentException.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

#nullable enable

namespace Elvera.TouchTypist.Protocol
{
    public class PostApplySuppressModeJsonConverter : JsonConverter<PostApplySuppressMode>
    {
        /// <summary>
        /// Expects a string token, because GetString throws on other kinds, and a JSON null reaches
        /// the default case. "NONE" here is an ordinary string, not a JSON null.
        /// </summary>
        public override PostApplySuppressMode Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            // Try to parse the string into the enum.
            var rawString = reader.GetString();
            switch (rawString)
            {
                case "ALL":
                    return PostApplySuppressMode.All;
                case "ONLY_CORRECTNESS":
                    return PostApplySuppressMode.OnlyCorrectness;
                case "CORRECTNESS_AND_CALLIOPE":
                    return PostApplySuppressMode.CorrectnessAndCalliope;
                case "NONE":
                    return PostApplySuppressMode.None;

                // Unknown suppress mode value
                default:
                    throw new ArgumentException($"Bad PostApplySuppressMode value: {rawString}");
            }
        }

        public override void Write(
            Utf8JsonWriter writer,
            PostApplySuppressMode value,
            JsonSerializerOptions options)
        {
            // Writes, for example, PostApplySuppressMode.OnlyCorrectness as the JSON string
            // "ONLY_CORRECTNESS".
            switch (value)
            {
                case PostApplySuppressMode.All:
                    JsonSerializer.Serialize(writer, "ALL", options);
                    break;
                case PostApplySuppressMode.OnlyCorrectness:
                    JsonSerializer.Serialize(writer, "ONLY_CORRECTNESS", options);
                    break;
                case PostApplySuppressMode.CorrectnessAndCalliope:
                    JsonSerializer.Serialize(writer, "CORRECTNESS_AND_CALLIOPE", options);
                    break;
                case PostApplySuppressMode.None:
                    JsonSerializer.Serialize(writer, "NONE", options);
                    break;
            }
        }
    }
}
