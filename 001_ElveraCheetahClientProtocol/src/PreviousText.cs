/*
 * Models earlier text sent along with a request as one of three shapes, regular, history or writer
 * expert, told apart by a kind string inside the JSON object. The converter on the abstract base
 * peeks at kind through a throwaway JsonDocument, then deserializes the same object again into the
 * matching subclass from a reader copy saved beforehand. Writing uses the runtime subclass, whose
 * get-only kind property supplies the discriminator.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    [JsonConverter(typeof(PreviousTextJsonConverter))]
    public abstract class PreviousText
    {
        protected PreviousText()
        {
        }
    }

    public class PreviousTextJsonConverter : JsonConverter<PreviousText>
    {
        public override PreviousText Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // A struct copy, so it still points at the object's start after ParseValue below moves
            // the original reader to its end.
            var oldReader = reader;
            var doc = JsonDocument.ParseValue(ref reader);
            var root = doc.RootElement;
            // GetProperty throws when kind is absent, so an object without the discriminator
            // cannot be read.
            root = root.GetProperty("kind");
            string kind = root.GetString();

            switch (kind)
            {
                case "regular":
                    return JsonSerializer.Deserialize<PreviousTextRegular>(ref oldReader, options);
                case "history":
                    return JsonSerializer.Deserialize<PreviousTextHistory>(ref oldReader, options);
                case "writerExpert":
                    return JsonSerializer.Deserialize<PreviousTextWriterExpert>(ref oldReader, options);
                default:
                    // Matching is exact and case-sensitive, so a kind of "Regular" or any new name
                    // lands here and throws.
                    throw new ArgumentException($"Bad Kind value: {kind}");
            }
        }

        public override void Write(Utf8JsonWriter writer, PreviousText value, JsonSerializerOptions options)
        {
            // Passing the runtime type makes the subclass fields, such as suggestionId and pname
            // for writer expert, appear in the output.
            JsonSerializer.Serialize(writer, (object) value, value.GetType(), options);
        }
    }

    public class PreviousTextHistory : PreviousText
    {
        [JsonPropertyName("kind")]
        public string Kind => "history";

        [JsonPropertyName("text")]
        public string Text { get; set; }
    }

    public class PreviousTextRegular : PreviousText
    {
        [JsonPropertyName("kind")]
        public string Kind => "regular";

        [JsonPropertyName("text")]
        public string Text { get; set; }
    }

    public class PreviousTextWriterExpert : PreviousText
    {
        [JsonPropertyName("kind")]
        public string Kind => "writerExpert";

        [JsonPropertyName("text")]
        public string Text { get; set; }

        [JsonPropertyName("suggestionId")]
        public string SuggestionId { get; set; }

        [JsonPropertyName("pname")]
        public string Pname { get; set; }
    }
}
