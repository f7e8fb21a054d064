/*
 * Converts TextFormat to its JSON string and back: single-word members are lowercased, as Bold to
 * "bold", while the two strikeout members use camelCase, "strikeoutDiagonal" and
 * "strikeoutHorizontal", not the hyphenated style of the other converters here. Read and Write
 * hold the same five pairs, so each member round-trips.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    public class TextFormatJsonConverter : JsonConverter<TextFormat>
    {
        public override TextFormat Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            // Read as a JSON string through the serializer; matching is exact and case-sensitive.
            var value = JsonSerializer.Deserialize<string>(ref reader, options);
            switch (value)
            {
                case "bold":
                    return TextFormat.Bold;

                case "italic":
                    return TextFormat.Italic;

                case "outline":
                    return TextFormat.Outline;

                // Only the camelCase spelling is accepted: "strikeout-diagonal" or
                // "StrikeoutDiagonal" falls through to the throw.
                case "strikeoutDiagonal":
                    return TextFormat.StrikeoutDiagonal;

                case "strikeoutHorizontal":
                    return TextFormat.StrikeoutHorizontal;
            }
            // Unknown text and a JSON null, read as a null string, raise ArgumentException naming
            // the value.
            throw new ArgumentException($"Bad TextFormat value: {value}");
        }

        public override void Write(
            Utf8JsonWriter writer,
            TextFormat value,
            JsonSerializerOptions options)
        {
            // Emits exactly the strings Read accepts, including the camelCase strikeout names.
            switch (value)
            {
                case TextFormat.Bold:
                    JsonSerializer.Serialize(writer, "bold", options);
                    break;

                case TextFormat.Italic:
                    JsonSerializer.Serialize(writer, "italic", options);
                    break;

                case TextFormat.Outline:
                    JsonSerializer.Serialize(writer, "outline", options);
                    break;

                case TextFormat.StrikeoutDiagonal:
                    JsonSerializer.Serialize(writer, "strikeoutDiagonal", options);
                    break;

                case TextFormat.StrikeoutHorizontal:
                    JsonSerializer.Serialize(writer, "strikeoutHorizontal", options);
                    break;
            }
        }
    }
}
