/*
 * Converts the Scope union to and from JSON. On read it picks the concrete subclass from the
 * object's "kind" property. On write it serializes by runtime type.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.TextActions.Protocol {
  public class ScopeJsonConverter : JsonConverter<Scope>
  {
    public override Scope Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
      // The reader is a struct, so this copy keeps the start position. ParseValue moves the
      // original past the whole value, and the copy is replayed into the chosen subclass.
      var readerClone = reader;
      var jsonDocument = JsonDocument.ParseValue(ref reader);
      var root = jsonDocument.RootElement;
      var unionKindElement = root.GetProperty("kind");
      var unionKind = unionKindElement.GetString();
      switch (unionKind) {
        case "sessionText":
          return JsonSerializer.Deserialize<ScopeSessionText>(ref readerClone, options);
        case "otherText":
          return JsonSerializer.Deserialize<ScopeOtherText>(ref readerClone, options);
        default:
          // An unrecognised kind, or a null kind, ends here.
          throw new ArgumentException($"Bad Kind value: {unionKind}");
      }
    }

    public override void Write(Utf8JsonWriter writer, Scope value, JsonSerializerOptions options)
    {
      // Using the runtime type writes the subclass's own properties, including its fixed kind.
      JsonSerializer.Serialize(writer, value, value.GetType(), options);
    }
  }
}
