/*
 * Translates the Mode enum to and from the upper-case strings the protocol uses, such as
 * Mode.GecSprawlRecheck to "GEC_SPRAWL_RECHECK". Read and Write each hold the same ten pairs, and
 * a value survives a write and read-back only if its text matches in both switches. Read is exact
 * and case-sensitive: "gec" or "Gec" does not match "GEC". Those, like any string outside the
 * list, throw an ArgumentException.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

#nullable enable

namespace Elvera.TouchTypist.Protocol
{
    public class ModeJsonConverter : JsonConverter<Mode>
    {
        /// <summary>
        /// The reader must sit on a string token, since GetString throws for numbers or other
        /// kinds. A JSON null becomes null, falls through to default and produces "Bad Mode value:
        /// " with nothing after it.
        /// </summary>
        public override Mode Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            // Try to parse the string into the enum.
            var rawString = reader.GetString();
            switch (rawString)
            {
                case "OFF":
                    return Mode.Off;
                case "GEC":
                    return Mode.Gec;
                // Names that share a prefix are still distinct cases. "GEC" returns Mode.Gec, and
                // "GEC_PROGRESSIVE_RECHECK" matches only here because the comparison covers the
                // whole string.
                case "GEC_PROGRESSIVE_RECHECK":
                    return Mode.GecProgressiveRecheck;
                case "GEC_SPRAWL_RECHECK":
                    return Mode.GecSprawlRecheck;
                case "GEC_GRIMOIRE_RECHECK":
                    return Mode.GecGrimoireRecheck;
                case "GEC_GRIMOIRE_T5_RECHECK":
                    return Mode.GecGrimoireT5Recheck;
                case "GEC_GRIMOIRE_LLAMA_RECHECK":
                    return Mode.GecGrimoireLlamaRecheck;
                case "REWRITE":
                    return Mode.Rewrite;
                case "REWRITE_CHEETAH":
                    return Mode.RewriteCheetah;
                case "UNIFIED_PIPELINE":
                    return Mode.UnifiedPipeline;

                // Unknown mode value
                default:
                    throw new ArgumentException($"Bad Mode value: {rawString}");
            }
        }

        public override void Write(
            Utf8JsonWriter writer,
            Mode value,
            JsonSerializerOptions options)
        {
            // Each branch writes its text through the serializer as a quoted JSON string. For
            // example, Mode.RewriteCheetah becomes "REWRITE_CHEETAH".
            switch (value)
            {
                case Mode.Off:
                    JsonSerializer.Serialize(writer, "OFF", options);
                    break;
                case Mode.Gec:
                    JsonSerializer.Serialize(writer, "GEC", options);
                    break;
                case Mode.GecProgressiveRecheck:
                    JsonSerializer.Serialize(writer, "GEC_PROGRESSIVE_RECHECK", options);
                    break;
                case Mode.GecSprawlRecheck:
                    JsonSerializer.Serialize(writer, "GEC_SPRAWL_RECHECK", options);
                    break;
                case Mode.GecGrimoireRecheck:
                    JsonSerializer.Serialize(writer, "GEC_GRIMOIRE_RECHECK", options);
                    break;
                case Mode.GecGrimoireT5Recheck:
                    JsonSerializer.Serialize(writer, "GEC_GRIMOIRE_T5_RECHECK", options);
                    break;
                case Mode.GecGrimoireLlamaRecheck:
                    JsonSerializer.Serialize(writer, "GEC_GRIMOIRE_LLAMA_RECHECK", options);
                    break;
                case Mode.Rewrite:
                    JsonSerializer.Serialize(writer, "REWRITE", options);
                    break;
                case Mode.RewriteCheetah:
                    JsonSerializer.Serialize(writer, "REWRITE_CHEETAH", options);
                    break;
                case Mode.UnifiedPipeline:
                    JsonSerializer.Serialize(writer, "UNIFIED_PIPELINE", options);
                    break;
            }
        }
    }
}
