/*
 * Describes a source reference with an id, title, icon, optional URL and a privacy level. The
 * privacy level is an object whose kind field is either public or restricted; its converter reads
 * that field from a parsed copy of the object, then deserializes the matching subclass, and
 * writing goes through the runtime subclass so the kind is emitted.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    public class Reference
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }

        /// <summary>
        /// Sent as an object such as {"kind":"restricted"} rather than a bare string.
        /// </summary>
        [JsonPropertyName("privacyLevel")]
        public ReferencePrivacyLevel PrivacyLevel { get; set; }

        [JsonPropertyName("title")]
        public string Title { get; set; }

        [JsonPropertyName("iconUrl")]
        public string IconUrl { get; set; }

        /// <summary>
        /// Dropped from the output while null.
        /// </summary>
        [JsonPropertyName("url")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public string Url { get; set; }
    }

    [JsonConverter(typeof(ReferencePrivacyLevelJsonConverter))]
    public abstract class ReferencePrivacyLevel
    {
        protected ReferencePrivacyLevel()
        {
        }
    }

    public class ReferencePrivacyLevelJsonConverter : JsonConverter<ReferencePrivacyLevel>
    {
        public override ReferencePrivacyLevel Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Copy taken before parsing, so the typed pass below starts again at the same object.
            var oldReader = reader;
            var doc = JsonDocument.ParseValue(ref reader);
            var root = doc.RootElement;
            root = root.GetProperty("kind");
            string kind = root.GetString();

            switch (kind)
            {
                case "public":
                    return JsonSerializer.Deserialize<ReferencePrivacyLevelPublic>(ref oldReader, options);
                case "restricted":
                    return JsonSerializer.Deserialize<ReferencePrivacyLevelRestricted>(ref oldReader, options);
                default:
                    // Any kind other than public or restricted throws, which fails the enclosing
                    // reference and the message holding it.
                    throw new ArgumentException($"Bad Kind value: {kind}");
            }
        }

        public override void Write(Utf8JsonWriter writer, ReferencePrivacyLevel value, JsonSerializerOptions options)
        {
            JsonSerializer.Serialize(writer, (object) value, value.GetType(), options);
        }
    }

    public class ReferencePrivacyLevelPublic : ReferencePrivacyLevel
    {
        /// <summary>
        /// Carries no data besides this discriminator, which is only written; on read the converter
        /// has already chosen the class from it.
        /// </summary>
        [JsonPropertyName("kind")]
        public string Kind => "public";
    }

    public class ReferencePrivacyLevelRestricted : ReferencePrivacyLevel
    {
        [JsonPropertyName("kind")]
        public string Kind => "restricted";
    }
}
