/*
 * Converts ButtonState to and from the JSON strings "disabled", "enabled", "hidden" and
 * "selected". Read maps a string token through a switch, and Write mirrors it member for member,
 * so a new state needs a case in both.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  public class ButtonStateJsonConverter : JsonConverter<ButtonState>
  {
    /// <summary>
    /// The token is read as a string before matching; a number token fails in the serializer, and a
    /// JSON null matches no case.
    /// </summary>
    public override ButtonState Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
      var str = JsonSerializer.Deserialize<string>(ref reader, options);

      switch (str)
      {
        case "disabled":
          return ButtonState.Disabled;

        case "enabled":
          return ButtonState.Enabled;

        case "hidden":
          return ButtonState.Hidden;

        case "selected":
          return ButtonState.Selected;

        // Unknown or differently cased strings, such as "Enabled", throw ArgumentException naming
        // the value.
        default:
          throw new ArgumentException($"Bad ButtonState value: {str}");
      }
    }

    public override void Write(Utf8JsonWriter writer, ButtonState value, JsonSerializerOptions options)
    {
      // Writes the same lowercase strings Read accepts, keeping the round trip exact.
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
