/*
 * Describes a generated result message whose result field is polymorphic. On read, the kind string
 * picks the subtype, and on write the runtime subtype is used. Only the delta kind is recognised,
 * and its payload is left as an untyped object.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    [JsonConverter(typeof(MessageCheetahGeneratedResultResultJsonConverter))]
    public abstract class MessageCheetahGeneratedResultResult
    {
    }

    public class MessageCheetahGeneratedResultResultJsonConverter : JsonConverter<MessageCheetahGeneratedResultResult>
    {
        public override MessageCheetahGeneratedResultResult Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
        {
            // Utf8JsonReader is a struct, so this copy keeps the position at the start of the
            // value while ParseValue below moves the original reader past it.
            var readerClone = reader;
            var val = JsonDocument.ParseValue(ref reader).RootElement;
            // GetProperty throws if kind is absent, and GetString needs kind to be a string or
            // null.
            var discriminator = val.GetProperty("kind").GetString();
            switch (discriminator)
            {
                case "delta":
                    // Reads the whole value a second time from the saved copy, now as the concrete
                    // subtype.
                    return JsonSerializer.Deserialize<MessageCheetahGeneratedResultResultDelta>(ref readerClone, options);
            }
            throw new System.ArgumentException($"Bad Kind value: {discriminator}");
        }

        public override void Write(Utf8JsonWriter writer, MessageCheetahGeneratedResultResult value, JsonSerializerOptions options)
        {
            // Passing the runtime type makes the subtype's own properties, such as kind and delta,
            // appear in the output; the base class declares none.
            JsonSerializer.Serialize(writer, value, value.GetType(), options);
        }
    }

    public class MessageCheetahGeneratedResultResultDelta : MessageCheetahGeneratedResultResult
    {
        [JsonPropertyName("kind")]
        public string Kind { get { return "delta"; } }

        [JsonPropertyName("delta")]
        public object Delta { get; set; }
    }

    public class MessageCheetahGeneratedResult : Message, ProtocolMessage
    {
        [JsonPropertyName("action")]
        public string Action_ { get { return "cheetah:generatedResult"; } }

        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("promptId")]
        public int PromptId { get; set; }

        [JsonPropertyName("result")]
        public MessageCheetahGeneratedResultResult Result { get; set; }

        [JsonPropertyName("metadata")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public Metadata MetadataOptional { get; set; }
    }
}
