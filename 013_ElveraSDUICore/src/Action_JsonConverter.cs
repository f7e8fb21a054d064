/*
 * Reads and writes the abstract Action_ as one of its concrete action classes, chosen by the JSON
 * object's "type" string. Read peeks at "type" and then deserializes the same object again as the
 * matching subclass. Write serializes by runtime type, so the subclass's properties and its fixed
 * "type" appear in the output. Each subclass's get-only Type_ supplies the tag that Read later
 * switches on.
 */
using System;
using System.Buffers;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  public class Action_JsonConverter : JsonConverter<Action_>
  {
    public override Action_ Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
      // Utf8JsonReader is a struct, so this copy keeps the position at the start of the object.
      // Parsing below moves only the original past the whole value, where the caller resumes.
      var readerClone = reader;

      // Throws if the value is not an object, has no "type", or "type" is not a string. A JSON
      // null "type" gives null, which falls to default.
      var str = JsonDocument.ParseValue(ref reader)
        .RootElement.GetProperty("type")
        .GetString();

      switch (str)
      {
        case "notify":
          // The copy restarts at the object, so the subclass sees every property. Its "type" is
          // skipped on reading because Type_ has no setter.
          return JsonSerializer.Deserialize<ActionNotify>(ref readerClone, options);

        case "openSettings":
          return JsonSerializer.Deserialize<ActionOpenSettings>(ref readerClone, options);

        case "openLearnMore":
          return JsonSerializer.Deserialize<ActionOpenLearnMore>(ref readerClone, options);

        case "openToneDetector":
          return JsonSerializer.Deserialize<ActionOpenToneDetector>(ref readerClone, options);

        case "upgradeToPremium":
          return JsonSerializer.Deserialize<ActionUpgradeToPremium>(ref readerClone, options);

        case "openFeedback":
          return JsonSerializer.Deserialize<ActionOpenFeedback>(ref readerClone, options);

        case "closeCard":
          return JsonSerializer.Deserialize<ActionCloseCard>(ref readerClone, options);

        case "nextCard":
          return JsonSerializer.Deserialize<ActionNextCard>(ref readerClone, options);

        case "prevCard":
          return JsonSerializer.Deserialize<ActionPrevCard>(ref readerClone, options);

        case "removeCard":
          return JsonSerializer.Deserialize<ActionRemoveCard>(ref readerClone, options);

        case "removeAlert":
          return JsonSerializer.Deserialize<ActionRemoveAlert>(ref readerClone, options);

        case "applyAlternative":
          return JsonSerializer.Deserialize<ActionApplyAlternative>(ref readerClone, options);

        case "selectAlternative":
          return JsonSerializer.Deserialize<ActionSelectAlternative>(ref readerClone, options);

        case "transition":
          return JsonSerializer.Deserialize<ActionTransition>(ref readerClone, options);

        case "openLink":
          return JsonSerializer.Deserialize<ActionOpenLink>(ref readerClone, options);

        // An unknown tag, for example "openMenu", throws ArgumentException with the tag in the
        // message.
        default:
          throw new ArgumentException($"Bad Type_ value: {str}");
      }
    }

    public override void Write(Utf8JsonWriter writer, Action_ value, JsonSerializerOptions options)
    {
      // Passing the runtime type instead of Action_ makes the serializer write the concrete
      // class's properties.
      JsonSerializer.Serialize(writer, value, value.GetType(), options);
    }
  }
}
