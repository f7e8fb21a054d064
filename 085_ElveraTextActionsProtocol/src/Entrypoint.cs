/*
 * Models a command's entry point as subclasses told apart by a JSON string field named family:
 * ggo, g2 and other select EntrypointGgo, EntrypointG2 and EntrypointOther. The converter on the
 * abstract base reads that field, then deserializes the whole object as the chosen subclass, and
 * it writes by runtime type. The name converters below map fixed strings to the names of the ggo
 * and g2 families.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
namespace Elvera.TextActions.Protocol {
    #region Families
    [JsonConverter(typeof(EntrypointJsonConverter))]
    public abstract class Entrypoint {}

    public class EntrypointJsonConverter : JsonConverter<Entrypoint> {
        override public Entrypoint Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options) {
            // Utf8JsonReader is a struct, so this copy keeps the position at the start of the
            // object for the second, typed pass.
            var source = reader;
            // Parsing consumes the whole value from the original reader, which must end on the
            // object's last token when Read returns; the copy stays where it was.
            var doc = JsonDocument.ParseValue(ref reader);
            // A missing family throws KeyNotFoundException and a non-string one throws; a JSON
            // null gives a null tag that reaches the default case.
            var fld = doc.RootElement.GetProperty("family");
            var tag = fld.GetString();
            // Matching is exact and case-sensitive: for {"family":"g2","name":"assistant"} the tag
            // g2 selects EntrypointG2, while "G2" throws below.
            switch(tag) {
                case "ggo": return JsonSerializer.Deserialize<EntrypointGgo>(ref source, options);
                case "g2": return JsonSerializer.Deserialize<EntrypointG2>(ref source, options);
                case "other": return JsonSerializer.Deserialize<EntrypointOther>(ref source, options);
                default: throw new System.ArgumentException($"Bad Family value: {tag}");
            }
        }

        override public void Write(Utf8JsonWriter writer, Entrypoint value, JsonSerializerOptions options) {
            // Passing value.GetType() writes the concrete subclass's properties, including its
            // constant Family, instead of those of the empty abstract base.
            JsonSerializer.Serialize(writer, value, value.GetType(), options);
        }
    }
    public class EntrypointG2 : Entrypoint {
        /// <summary>
        /// Family has only a getter, so a family value read from JSON is not stored; the subclass
        /// type alone fixes the tag written back.
        /// </summary>
        [JsonPropertyName("family")]
        public string Family {get { return "g2";}}
        [JsonPropertyName("name")]
        public EntrypointG2Name Name {get;set;}
        [JsonPropertyName("request_tag"), JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string RequestTag {get;set;}
    }

    public class EntrypointGgo : Entrypoint {
        [JsonPropertyName("family")]
        public string Family {get { return "ggo";}}
        [JsonPropertyName("name")]
        public EntrypointGgoName Name {get;set;}
    }

    public class EntrypointOther : Entrypoint {
        [JsonPropertyName("family")]
        public string Family {get { return "other";}}
        [JsonPropertyName("name")]
        public string Name {get;set;}
    }
    #endregion

    #region EntrypointG2Name
    public class EntrypointG2NameJsonConverter : JsonConverter<EntrypointG2Name> {
        override public EntrypointG2Name Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options) {
            // The name arrives as a plain JSON string; only vbar_card and assistant are accepted,
            // and any other string throws ArgumentException.
            var tag = JsonSerializer.Deserialize<string>(ref reader, options);
            switch(tag) {
                case "vbar_card": return EntrypointG2Name.VbarCard;
                case "assistant": return EntrypointG2Name.Assistant;
                default: throw new System.ArgumentException($"Bad EntrypointG2Name value: {tag}");
            }
        }

        override public void Write(Utf8JsonWriter writer, EntrypointG2Name value, JsonSerializerOptions options) {
            switch(value) {
                case EntrypointG2Name.VbarCard: JsonSerializer.Serialize(writer, "vbar_card", options); break;
                case EntrypointG2Name.Assistant: JsonSerializer.Serialize(writer, "assistant", options); break;
            }
        }
    }
    #endregion

    #region EntrypointGgoName
    public class EntrypointGgoNameJsonConverter : JsonConverter<EntrypointGgoName> {
        override public EntrypointGgoName Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options) {
            var tag = JsonSerializer.Deserialize<string>(ref reader, options);
            switch(tag) {
                case "rewrite": return EntrypointGgoName.Rewrite;
                case "ideate": return EntrypointGgoName.Ideate;
                default: throw new System.ArgumentException($"Bad EntrypointGgoName value: {tag}");
            }
        }

        override public void Write(Utf8JsonWriter writer, EntrypointGgoName value, JsonSerializerOptions options) {
            switch(value) {
                case EntrypointGgoName.Rewrite: JsonSerializer.Serialize(writer, "rewrite", options); break;
                case EntrypointGgoName.Ideate: JsonSerializer.Serialize(writer, "ideate", options); break;
            }
        }
    }
    #endregion
}
