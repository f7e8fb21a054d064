/*
 * Wraps a piece of JSON held as a string, with an optional encoding object whose kind is plain or
 * gzip. The encoding converter picks the subclass from kind and writes by runtime type; neither
 * subclass holds data beyond its tag.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
namespace Elvera.TextActions.Protocol {
    #region Classes
    public class JsonValue {
        [JsonPropertyName("json")]
        public string Json {get;set;}

        /// <summary>
        /// Left out of output when null, and left null on read when the property is absent.
        /// </summary>
        [JsonPropertyName("encoding"), JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public JsonValueEncoding Encoding {get;set;}
    }
    #endregion

    #region Families
    [JsonConverter(typeof(JsonValueEncodingJsonConverter))]
    public abstract class JsonValueEncoding {}

    public class JsonValueEncodingJsonConverter : JsonConverter<JsonValueEncoding> {
        override public JsonValueEncoding Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options) {
            var source = reader;
            var doc = JsonDocument.ParseValue(ref reader);
            // For {"kind":"gzip"} this yields JsonValueEncodingGzip; a missing kind throws
            // KeyNotFoundException and any other tag throws ArgumentException.
            var fld = doc.RootElement.GetProperty("kind");
            var tag = fld.GetString();
            switch(tag) {
                case "plain": return JsonSerializer.Deserialize<JsonValueEncodingPlain>(ref source, options);
                case "gzip": return JsonSerializer.Deserialize<JsonValueEncodingGzip>(ref source, options);
                default: throw new System.ArgumentException($"Bad Kind value: {tag}");
            }
        }

        override public void Write(Utf8JsonWriter writer, JsonValueEncoding value, JsonSerializerOptions options) {
            JsonSerializer.Serialize(writer, value, value.GetType(), options);
        }
    }
    public class JsonValueEncodingGzip : JsonValueEncoding {
        [JsonPropertyName("kind")]
        public string Kind {get { return "gzip";}}
    }

    public class JsonValueEncodingPlain : JsonValueEncoding {
        [JsonPropertyName("kind")]
        public string Kind {get { return "plain";}}
    }
    #endregion
}
