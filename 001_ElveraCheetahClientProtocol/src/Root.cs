/*
 * Top-level envelope for one protocol message. Its converter adds no wrapper: reading hands the
 * whole JSON value to the serializer as a Message, and writing emits the inner message directly,
 * so a Root and its message share one JSON form.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    [JsonConverter(typeof(RootJsonConverter))]
    public class Root
    {
          public Message Value { get; set; }
    }

    public class RootJsonConverter : JsonConverter<Root>
    {
        public override Root Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return new Root
            {
                Value = JsonSerializer.Deserialize<Message>(ref reader, options),
            };
        }

        public override void Write(Utf8JsonWriter writer, Root value, JsonSerializerOptions options)
        {
            JsonSerializer.Serialize(writer, value.Value, options);
        }
    }
}
