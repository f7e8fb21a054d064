/*
 * Wraps exactly one Message so the top-level JSON is the bare message object: reading hands the
 * whole value to MessageJsonConverter, and writing serializes Value as a Message so that converter
 * picks the runtime type.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
namespace Elvera.TextActions.Protocol {
    [JsonConverter(typeof(RootJsonConverter))]
    public class Root {
        public Message Value {get;set;}
    }
    public class RootJsonConverter : JsonConverter<Root> {
        override public Root Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options) {
            return new Root { Value = JsonSerializer.Deserialize<Message>(ref reader, options) };
        }
        override public void Write(Utf8JsonWriter writer, Root value, JsonSerializerOptions options) {
            JsonSerializer.Serialize(writer, value.Value, options);
        }
    }
}
