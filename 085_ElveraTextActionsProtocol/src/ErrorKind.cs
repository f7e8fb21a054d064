/*
 * Classifies errors as subclasses keyed by a JSON string field named kind, with seven accepted
 * tags; only the other kind carries data, a free type string. The converter reads the kind, then
 * deserializes the full object as the matching subclass. Writing goes by runtime type, so each
 * subclass emits its constant kind.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
namespace Elvera.TextActions.Protocol {
    #region Families
    [JsonConverter(typeof(ErrorKindJsonConverter))]
    public abstract class ErrorKind {}

    public class ErrorKindJsonConverter : JsonConverter<ErrorKind> {
        override public ErrorKind Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options) {
            // A copy of the struct reader, kept at the object's start for the typed second pass
            // after ParseValue consumes the original.
            var source = reader;
            var doc = JsonDocument.ParseValue(ref reader);
            // A missing kind throws KeyNotFoundException and an unknown one reaches the default
            // case; {"kind":"other","type":"quota"} yields ErrorKindOther with Type_ set to quota.
            var fld = doc.RootElement.GetProperty("kind");
            var tag = fld.GetString();
            switch(tag) {
                case "sensitivity": return JsonSerializer.Deserialize<ErrorKindSensitivity>(ref source, options);
                case "badRequest": return JsonSerializer.Deserialize<ErrorKindBadRequest>(ref source, options);
                case "serviceLimitExceeded": return JsonSerializer.Deserialize<ErrorKindServiceLimitExceeded>(ref source, options);
                case "unsupportedLanguage": return JsonSerializer.Deserialize<ErrorKindUnsupportedLanguage>(ref source, options);
                case "updateClient": return JsonSerializer.Deserialize<ErrorKindUpdateClient>(ref source, options);
                case "backendError": return JsonSerializer.Deserialize<ErrorKindBackendError>(ref source, options);
                case "other": return JsonSerializer.Deserialize<ErrorKindOther>(ref source, options);
                default: throw new System.ArgumentException($"Bad Kind value: {tag}");
            }
        }

        override public void Write(Utf8JsonWriter writer, ErrorKind value, JsonSerializerOptions options) {
            JsonSerializer.Serialize(writer, value, value.GetType(), options);
        }
    }
    public class ErrorKindBackendError : ErrorKind {
        [JsonPropertyName("kind")]
        public string Kind {get { return "backendError";}}
    }

    public class ErrorKindBadRequest : ErrorKind {
        [JsonPropertyName("kind")]
        public string Kind {get { return "badRequest";}}
    }

    public class ErrorKindOther : ErrorKind {
        [JsonPropertyName("kind")]
        public string Kind {get { return "other";}}
        /// <summary>
        /// Type_ is the only settable member among the error kinds, so it is the only value read
        /// back from JSON besides the discarded kind.
        /// </summary>
        [JsonPropertyName("type")]
        public string Type_ {get;set;}
    }

    public class ErrorKindSensitivity : ErrorKind {
        [JsonPropertyName("kind")]
        public string Kind {get { return "sensitivity";}}
    }

    public class ErrorKindServiceLimitExceeded : ErrorKind {
        [JsonPropertyName("kind")]
        public string Kind {get { return "serviceLimitExceeded";}}
    }

    public class ErrorKindUnsupportedLanguage : ErrorKind {
        [JsonPropertyName("kind")]
        public string Kind {get { return "unsupportedLanguage";}}
    }

    public class ErrorKindUpdateClient : ErrorKind {
        [JsonPropertyName("kind")]
        public string Kind {get { return "updateClient";}}
    }
    #endregion
}
