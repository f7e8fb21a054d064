/*
 * Models a prompt as either a command or free text, told apart in JSON by a kind field. The
 * converter peeks at kind to choose the subtype on read and writes whichever subtype the value is.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    [JsonConverter(typeof(PromptJsonConverter))]
    public abstract class Prompt
    {
    }

    public class PromptJsonConverter : JsonConverter<Prompt>
    {
        public override Prompt Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
        {
            // Copying the struct reader keeps the start position, because ParseValue consumes the
            // value from the original reader.
            var readerClone = reader;
            var val = JsonDocument.ParseValue(ref reader).RootElement;
            var discriminator = val.GetProperty("kind").GetString();
            switch (discriminator)
            {
                case "command":
                    return JsonSerializer.Deserialize<PromptCommand>(ref readerClone, options);

                case "text":
                    return JsonSerializer.Deserialize<PromptText>(ref readerClone, options);
            }
            // Unknown or null kind values raise an ArgumentException.
            throw new System.ArgumentException($"Bad Kind value: {discriminator}");
        }

        public override void Write(Utf8JsonWriter writer, Prompt value, JsonSerializerOptions options)
        {
            JsonSerializer.Serialize(writer, value, value.GetType(), options);
        }
    }

    public class PromptCommand : Prompt
    {
        /// <summary>
        /// Getter-only, so kind is written as a constant and ignored when reading; the converter
        /// has already chosen the class.
        /// </summary>
        [JsonPropertyName("kind")]
        public string Kind { get { return "command"; } }

        [JsonPropertyName("value")]
        public string Value { get; set; }
    }

    public class PromptText : Prompt
    {
        [JsonPropertyName("kind")]
        public string Kind { get { return "text"; } }

        [JsonPropertyName("value")]
        public string Value { get; set; }
    }
}
