/*
 * Converts ButtonState to its lowercase name in JSON and back, for example Selected as "selected"
 * and "hidden" as Hidden. Read and Write cover the same four members in the same order, so each
 * state survives a round trip.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    public class ButtonStateJsonConverter : JsonConverter<ButtonState>
    {
        public override ButtonState Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            // Read as a JSON string through the serializer; the switch then compares ordinally, so
            // "Enabled" with a capital is not accepted.
            var value = JsonSerializer.Deserialize<string>(ref reader, options);
            switch (value)
            {
                case "disabled":
                    return ButtonState.Disabled;

                case "enabled":
                    return ButtonState.Enabled;

                case "hidden":
                    return ButtonState.Hidden;

                case "selected":
                    return ButtonState.Selected;
            }
            // Reached for every unlisted string and for a JSON null, which arrives as a null
            // string.
            throw new ArgumentException($"Bad ButtonState value: {value}");
        }

        public override void Write(
            Utf8JsonWriter writer,
            ButtonState value,
            JsonSerializerOptions options)
        {
            // A member added to ButtonState needs a case here and in Read; without one, Write
            // emits nothing for it and Read throws on its string.
            switch (value)
            {
                case ButtonState.Disabled:
                    JsonSerializer.Serialize(writer, "disabled", options);
                    break;

                case ButtonState.Enabled:
                    JsonSerializer.Serialize(writer, "enabled", options);
                    break;

                case ButtonState.Hidden:
                    JsonSerializer.Serialize(writer, "hidden", options);
                    break;

                case ButtonState.Selected:
                    JsonSerializer.Serialize(writer, "selected", options);
                    break;
            }
        }
    }
}
