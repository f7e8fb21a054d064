/*
 * Maps ButtonKind to its lowercase member name in JSON and back, for example Toggle as "toggle".
 * The Read and Write switches hold the same three pairs, so a round trip keeps every member.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    public class ButtonKindJsonConverter : JsonConverter<ButtonKind>
    {
        public override ButtonKind Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            // The lookup is case-sensitive: "Primary" is rejected even though it spells the member
            // name.
            var value = JsonSerializer.Deserialize<string>(ref reader, options);
            switch (value)
            {
                case "primary":
                    return ButtonKind.Primary;

                case "secondary":
                    return ButtonKind.Secondary;

                case "toggle":
                    return ButtonKind.Toggle;
            }
            // Any other string, or a JSON null read as a null string, raises ArgumentException
            // naming the value.
            throw new ArgumentException($"Bad ButtonKind value: {value}");
        }

        public override void Write(
            Utf8JsonWriter writer,
            ButtonKind value,
            JsonSerializerOptions options)
        {
            switch (value)
            {
                case ButtonKind.Primary:
                    JsonSerializer.Serialize(writer, "primary", options);
                    break;

                case ButtonKind.Secondary:
                    JsonSerializer.Serialize(writer, "secondary", options);
                    break;

                case ButtonKind.Toggle:
                    JsonSerializer.Serialize(writer, "toggle", options);
                    break;
            }
        }
    }
}
