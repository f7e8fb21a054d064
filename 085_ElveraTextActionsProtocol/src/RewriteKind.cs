/*
 * Types the kind object of MessageInvokeRewrite as subclasses selected by a JSON string field
 * named kind: default, rephrase, userPrompt or other. The converter reads kind and deserializes
 * the full object as that subclass. Writing goes by runtime type, so each subclass emits its
 * constant kind.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
namespace Elvera.TextActions.Protocol {
    #region Families
    [JsonConverter(typeof(RewriteKindJsonConverter))]
    public abstract class RewriteKind {}

    public class RewriteKindJsonConverter : JsonConverter<RewriteKind> {
        override public RewriteKind Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options) {
            var source = reader;
            var doc = JsonDocument.ParseValue(ref reader);
            // A missing kind throws KeyNotFoundException; {"kind":"userPrompt","prompt":"shorter"}
            // returns RewriteKindUserPrompt with Prompt set to shorter.
            var fld = doc.RootElement.GetProperty("kind");
            var tag = fld.GetString();
            switch(tag) {
                case "default": return JsonSerializer.Deserialize<RewriteKindDefault>(ref source, options);
                case "rephrase": return JsonSerializer.Deserialize<RewriteKindRephrase>(ref source, options);
                case "userPrompt": return JsonSerializer.Deserialize<RewriteKindUserPrompt>(ref source, options);
                case "other": return JsonSerializer.Deserialize<RewriteKindOther>(ref source, options);
                default: throw new System.ArgumentException($"Bad Kind value: {tag}");
            }
        }

        override public void Write(Utf8JsonWriter writer, RewriteKind value, JsonSerializerOptions options) {
            JsonSerializer.Serialize(writer, value, value.GetType(), options);
        }
    }
    public class RewriteKindDefault : RewriteKind {
        [JsonPropertyName("kind")]
        public string Kind {get { return "default";}}
    }

    public class RewriteKindOther : RewriteKind {
        [JsonPropertyName("kind")]
        public string Kind {get { return "other";}}
        /// <summary>
        /// Only the other kind names an ActionId, as a nested object with an id field.
        /// </summary>
        [JsonPropertyName("actionId")]
        public ActionId ActionId {get;set;}
    }

    public class RewriteKindRephrase : RewriteKind {
        [JsonPropertyName("kind")]
        public string Kind {get { return "rephrase";}}
    }

    public class RewriteKindUserPrompt : RewriteKind {
        [JsonPropertyName("kind")]
        public string Kind {get { return "userPrompt";}}
        /// <summary>
        /// prompt is written even when null, since it has no ignore condition.
        /// </summary>
        [JsonPropertyName("prompt")]
        public string Prompt {get;set;}
    }
    #endregion
}
