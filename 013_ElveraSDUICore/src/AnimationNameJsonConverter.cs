/*
 * Converts AnimationName to and from its camelCase JSON strings: "fadeIn", "fadeOut", "slideLeft"
 * and "slideRight". Read and Write are mirror switches over the same four names, so a written
 * value reads back as the same member. Adding a member needs a case in both.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  public class AnimationNameJsonConverter : JsonConverter<AnimationName>
  {
    /// <summary>
    /// Reads the token as a string first; a JSON null gives a null string that matches no case.
    /// Matching is case-sensitive, so "FadeIn" is rejected.
    /// </summary>
    public override AnimationName Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
      var str = JsonSerializer.Deserialize<string>(ref reader, options);

      switch (str)
      {
        case "fadeIn":
          return AnimationName.FadeIn;

        case "fadeOut":
          return AnimationName.FadeOut;

        case "slideLeft":
          return AnimationName.SlideLeft;

        case "slideRight":
          return AnimationName.SlideRight;

        // Any unlisted string throws ArgumentException, with the bad value in the message.
        default:
          throw new ArgumentException($"Bad AnimationName value: {str}");
      }
    }

    public override void Write(Utf8JsonWriter writer, AnimationName value, JsonSerializerOptions options)
    {
      // Emits exactly the strings Read accepts; for example SlideLeft becomes "slideLeft".
      switch (value)
      {
        case AnimationName.FadeIn:
          JsonSerializer.Serialize(writer, "fadeIn", options);
          break;

        case AnimationName.FadeOut:
          JsonSerializer.Serialize(writer, "fadeOut", options);
          break;

        case AnimationName.SlideLeft:
          JsonSerializer.Serialize(writer, "slideLeft", options);
          break;

        case AnimationName.SlideRight:
          JsonSerializer.Serialize(writer, "slideRight", options);
          break;
      }
    }
  }
}
