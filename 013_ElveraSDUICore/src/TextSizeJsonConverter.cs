/*
 * Maps TextSize to "regular" or "small" in JSON and back; both switches hold the same two pairs,
 * so each size reads back as written.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    public class TextSizeJsonConverter : JsonConverter<TextSize>
    {
        public override TextSize Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            // The token must be a JSON string and must match exactly; "Small" or "medium" is
            // rejected.
            var value = JsonSerializer.Deserialize<string>(ref reader, options);
            switch (value)
            {
                case "regular":
                    return TextSize.Regular;

                case "small":
                    return TextSize.Small;
            }
            // Also reached for a JSON null, which arrives as a null string.
            throw new ArgumentException($"Bad TextSize value: {value}");
        }

        public override void Write(
            Utf8JsonWriter writer,
            TextSize value,
            JsonSerializerOptions options)
        {
            switch (value)
            {
                case TextSize.Regular:
                    JsonSerializer.Serialize(writer, "regular", options);
                    break;

                case TextSize.Small:
                    JsonSerializer.Serialize(writer, "small", options);
                    break;
            }
        }
    }
}
