/*
 * Maps HorizontalAlign to "center", "left" or "right" in JSON and back. The two switches hold the
 * same three pairs, so each alignment written here reads back as itself.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    public class HorizontalAlignJsonConverter : JsonConverter<HorizontalAlign>
    {
        public override HorizontalAlign Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            // The value must be a JSON string; a number token fails in this call, and matching is
            // exact, so "Left" or "centre" is not accepted.
            var value = JsonSerializer.Deserialize<string>(ref reader, options);
            switch (value)
            {
                case "center":
                    return HorizontalAlign.Center;

                case "left":
                    return HorizontalAlign.Left;

                case "right":
                    return HorizontalAlign.Right;
            }
            // Unknown strings and a JSON null, which reads as a null string, stop deserialization
            // here.
            throw new ArgumentException($"Bad HorizontalAlign value: {value}");
        }

        public override void Write(
            Utf8JsonWriter writer,
            HorizontalAlign value,
            JsonSerializerOptions options)
        {
            // Writes the same lowercase text Read accepts, for example Right as "right".
            switch (value)
            {
                case HorizontalAlign.Center:
                    JsonSerializer.Serialize(writer, "center", options);
                    break;

                case HorizontalAlign.Left:
                    JsonSerializer.Serialize(writer, "left", options);
                    break;

                case HorizontalAlign.Right:
                    JsonSerializer.Serialize(writer, "right", options);
                    break;
            }
        }
    }
}
