/*
 * Marker for a special view, identified by a kind string; the only kind here is aiUsageAlert,
 * which holds no other data. The converter parses the object once to read kind, then deserializes
 * the subclass from a reader copy taken before that parse, and writing uses the runtime subclass.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    [JsonConverter(typeof(SpecialViewJsonConverter))]
    public abstract class SpecialView
    {
        protected SpecialView()
        {
        }
    }

    public class SpecialViewJsonConverter : JsonConverter<SpecialView>
    {
        public override SpecialView Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            var oldReader = reader;
            var doc = JsonDocument.ParseValue(ref reader);
            var root = doc.RootElement;
            root = root.GetProperty("kind");
            string kind = root.GetString();

            switch (kind)
            {
                case "aiUsageAlert":
                    return JsonSerializer.Deserialize<SpecialViewAiUsageAlert>(ref oldReader, options);
                default:
                    // Any kind besides aiUsageAlert throws, so adding a view kind needs a new case
                    // here as well as a new subclass.
                    throw new ArgumentException($"Bad Kind value: {kind}");
            }
        }

        public override void Write(Utf8JsonWriter writer, SpecialView value, JsonSerializerOptions options)
        {
            JsonSerializer.Serialize(writer, (object) value, value.GetType(), options);
        }
    }

    public class SpecialViewAiUsageAlert : SpecialView
    {
        [JsonPropertyName("kind")]
        public string Kind => "aiUsageAlert";
    }
}
