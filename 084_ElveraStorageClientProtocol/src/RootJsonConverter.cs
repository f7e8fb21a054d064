/*
 * Makes Root transparent on the wire: the JSON is the bare message object with no wrapper property
 * around it.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.StorageClient.Protocol
{
    public class RootJsonConverter : JsonConverter<Root>
    {
        public override Root Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options
        )
        {
            // Hands the unadvanced reader to the converter resolved for Message, which picks the
            // concrete class from the action.
            return new Root
            {
                Value = ((JsonConverter<Message>)options
                        .GetConverter(typeof(Message)))
                    .Read(ref reader, typeof(Message), options)
            };
        }

        /// <summary>
        /// Serializes Value as a Message, whose converter then writes the properties of the runtime
        /// type.
        /// </summary>
        public override void Write(
            Utf8JsonWriter writer,
            Root value,
            JsonSerializerOptions options
        ) => JsonSerializer.Serialize(writer, value.Value, options);
    }
}
