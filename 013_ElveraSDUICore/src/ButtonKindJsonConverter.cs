/*
 * Converts ButtonKind to and from the JSON strings "primary", "secondary" and "toggle". Read maps
 * a string token through a switch, and Write maps each member back through a matching switch, so
 * the two must change together.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  public class ButtonKindJsonConverter : JsonConverter<ButtonKind>
  {
    /// <summary>
    /// A JSON null or any other string, including "Primary" with a capital letter, reaches the
    /// default branch and throws.
    /// </summary>
    public override ButtonKind Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
      var str = JsonSerializer.Deserialize<string>(ref reader, options);

      switch (str)
      {
        case "primary":
          return ButtonKind.Primary;

        case "secondary":
          return ButtonKind.Secondary;

        case "toggle":
          return ButtonKind.Toggle;

        default:
          throw new ArgumentException($"Bad ButtonKind value: {str}");
      }
    }

    public override void Write(Utf8JsonWriter writer, ButtonKind value, JsonSerializerOptions options)
    {
      // Each member is written as the exact string Read accepts, so values round-trip.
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
