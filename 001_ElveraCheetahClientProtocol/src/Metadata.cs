/*
 * Wraps a JSON value of any shape so it can travel inside a message without a fixed model. Reading
 * hands the raw value to the serializer as object, which gives a JsonElement, and writing
 * serializes the stored object back out by its runtime type, so a read value writes back
 * unchanged.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    // Allows to send JSON object of any shape.
    [JsonConverter(typeof(MetadataJsonConverter))]
    public class Metadata
    {
          public object Value { get; set; }
    }

    public class MetadataJsonConverter : JsonConverter<Metadata>
    {
        public override Metadata Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return new Metadata
            {
                Value = JsonSerializer.Deserialize<object>(ref reader, options),
            };
        }

        public override void Write(Utf8JsonWriter writer, Metadata value, JsonSerializerOptions options)
        {
            JsonSerializer.Serialize(writer, value.Value, options);
        }
    }
}
