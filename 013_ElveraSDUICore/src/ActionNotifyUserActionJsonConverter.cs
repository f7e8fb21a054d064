/*
 * Converts ActionNotifyUserAction to and from its camelCase JSON string, "click" or
 * "selectSliderChoice".
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  public class ActionNotifyUserActionJsonConverter : JsonConverter<ActionNotifyUserAction>
  {
    /// <summary>
    /// Reads the token as a string first, so a number or object token fails inside the serializer.
    /// A JSON null gives a null string that matches no case. Matching is exact and case-sensitive,
    /// so "Click" throws.
    /// </summary>
    public override ActionNotifyUserAction Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
      var str = JsonSerializer.Deserialize<string>(ref reader, options);

      switch (str)
      {
        case "click":
          return ActionNotifyUserAction.Click;

        case "selectSliderChoice":
          return ActionNotifyUserAction.SelectSliderChoice;

        // Any other string is rejected with ArgumentException and no fallback value is used.
        default:
          throw new ArgumentException($"Bad ActionNotifyUserAction value: {str}");
      }
    }

    public override void Write(Utf8JsonWriter writer, ActionNotifyUserAction value, JsonSerializerOptions options)
    {
      // Writes the same strings Read accepts, so a written value reads back as the same member.
      switch (value)
      {
        case ActionNotifyUserAction.Click:
          JsonSerializer.Serialize(writer, "click", options);
          break;

        case ActionNotifyUserAction.SelectSliderChoice:
          JsonSerializer.Serialize(writer, "selectSliderChoice", options);
          break;
      }
    }
  }
}
