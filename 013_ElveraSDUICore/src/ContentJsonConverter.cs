/*
 * Reads and writes the abstract Content as one of its concrete content classes, chosen by the JSON
 * object's "type" string. Read peeks at "type" on the original reader and then deserializes the
 * same object from a saved copy as the matching subclass. Content nested inside a subclass, such
 * as an alternative's Label or Preview, goes back through this converter, so trees of any depth
 * are resolved level by level. Write serializes by runtime type so each subclass's properties and
 * fixed tag appear.
 */
using System;
using System.Buffers;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  public class ContentJsonConverter : JsonConverter<Content>
  {
    public override Content Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
      // Copies the struct reader at the start of the object; parsing below advances only the
      // original past the entire value.
      var readerClone = reader;
      // Throws if the value is not an object, has no "type", or "type" is not a string. A null
      // "type" falls to default.
      var str = JsonDocument.ParseValue(ref reader)
        .RootElement.GetProperty("type")
        .GetString();

      switch (str)
      {
        case "text":
          // The copy restarts at the object's start, so the subclass reads all its properties; its
          // get-only Type_ is not set from "type".
          return JsonSerializer.Deserialize<ContentText>(ref readerClone, options);

        case "strongAlertRef":
          return JsonSerializer.Deserialize<ContentStrongAlertRef>(ref readerClone, options);

        case "column":
          return JsonSerializer.Deserialize<ContentColumn>(ref readerClone, options);

        case "row":
          return JsonSerializer.Deserialize<ContentRow>(ref readerClone, options);

        case "block":
          return JsonSerializer.Deserialize<ContentBlock>(ref readerClone, options);

        case "scroll":
          return JsonSerializer.Deserialize<ContentScroll>(ref readerClone, options);

        case "list":
          return JsonSerializer.Deserialize<ContentList>(ref readerClone, options);

        case "icon":
          return JsonSerializer.Deserialize<ContentIcon>(ref readerClone, options);

        case "image":
          return JsonSerializer.Deserialize<ContentImage>(ref readerClone, options);

        case "button":
          return JsonSerializer.Deserialize<ContentButton>(ref readerClone, options);

        case "clickableText":
          return JsonSerializer.Deserialize<ContentClickableText>(ref readerClone, options);

        case "count":
          return JsonSerializer.Deserialize<ContentCount>(ref readerClone, options);

        case "alternativeChoice":
          return JsonSerializer.Deserialize<ContentAlternativeChoice>(ref readerClone, options);

        case "slider":
          return JsonSerializer.Deserialize<ContentSlider>(ref readerClone, options);

        case "alternativeSlider":
          return JsonSerializer.Deserialize<ContentAlternativeSlider>(ref readerClone, options);

        // A tag outside these fifteen, for example "video", throws ArgumentException naming it.
        default:
          throw new ArgumentException($"Bad Type_ value: {str}");
      }
    }

    public override void Write(Utf8JsonWriter writer, Content value, JsonSerializerOptions options)
    {
      // Using the runtime type instead of Content makes the serializer write the concrete class's
      // properties.
      JsonSerializer.Serialize(writer, value, value.GetType(), options);
    }
  }
}
