/*
 * Converts VerticalAlign to "bottom", "middle" or "top" in JSON and back. The Read and Write
 * switches list the same three pairs in enum order, so each alignment survives a round trip
 * unchanged.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    public class VerticalAlignJsonConverter : JsonConverter<VerticalAlign>
    {
        public override VerticalAlign Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            // Read as a JSON string; a number token fails in this call, and the ordinal match
            // below rejects "Top" or "center".
            var value = JsonSerializer.Deserialize<string>(ref reader, options);
            switch (value)
            {
                case "bottom":
                    return VerticalAlign.Bottom;

                case "middle":
                    return VerticalAlign.Middle;

                case "top":
                    return VerticalAlign.Top;
            }
            // Any other string, or a JSON null read as a null string, stops deserialization with
            // ArgumentException.
            throw new ArgumentException($"Bad VerticalAlign value: {value}");
        }

        public override void Write(
            Utf8JsonWriter writer,
            VerticalAlign value,
            JsonSerializerOptions options)
        {
            // Writes the same lowercase text Read accepts, for example Middle as "middle".
            switch (value)
            {
                case VerticalAlign.Bottom:
                    JsonSerializer.Serialize(writer, "bottom", options);
                    break;

                case VerticalAlign.Middle:
                    JsonSerializer.Serialize(writer, "middle", options);
                    break;

                case VerticalAlign.Top:
                    JsonSerializer.Serialize(writer, "top", options);
                    break;
            }
        }
    }
}
