/*
 * Maps ActionNotifyUserAction to and from fixed JSON strings: Click is "click" and
 * SelectSliderChoice is "select-slider-choice". Read and Write hold the same two pairs, so a value
 * written here reads back as the same member.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    public class ActionNotifyUserActionJsonConverter : JsonConverter<ActionNotifyUserAction>
    {
        public override ActionNotifyUserAction Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            // The token must be a JSON string, and the match below is exact and case-sensitive, so
            // "Click" or "select_slider_choice" both reach the throw.
            var value = JsonSerializer.Deserialize<string>(ref reader, options);
            switch (value)
            {
                case "click":
                    return ActionNotifyUserAction.Click;

                case "select-slider-choice":
                    return ActionNotifyUserAction.SelectSliderChoice;
            }
            // A JSON null also ends here, because the string comes back null and matches no case;
            // the message then shows an empty value.
            throw new ArgumentException($"Bad ActionNotifyUserAction value: {value}");
        }

        public override void Write(
            Utf8JsonWriter writer,
            ActionNotifyUserAction value,
            JsonSerializerOptions options)
        {
            switch (value)
            {
                case ActionNotifyUserAction.Click:
                    JsonSerializer.Serialize(writer, "click", options);
                    break;

                case ActionNotifyUserAction.SelectSliderChoice:
                    JsonSerializer.Serialize(writer, "select-slider-choice", options);
                    break;
            }
        }
    }
}
