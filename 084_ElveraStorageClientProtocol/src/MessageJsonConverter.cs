/*
 * Reads a polymorphic message by scanning ahead for its "action" property. It then hands the
 * untouched reader to the converter for the matching concrete class, and that converter reads the
 * whole object. Because the scan runs on a copy, "action" may appear anywhere among the top-level
 * properties. Writing serializes the runtime type, so each subclass's own properties, including
 * its fixed action, reach the output.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.StorageClient.Protocol
{
    public class MessageJsonConverter : JsonConverter<Message>
    {
        // Static readonly field to prevent allocations
        private static readonly byte[] TypeDiscriminator =
            Encoding.UTF8.GetBytes(@"action");

        public override Message Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options
        )
        {
            // Check if the current token is the beginning of an object
            if (reader.TokenType != JsonTokenType.StartObject)
                throw new JsonException("Expected StartObject token");

            // Check if the JSON object contains the discriminator
            var readerClone = reader;
            string typeDiscriminatorValue = null;
            // readerClone is a copy of the struct reader, so this loop advances only the copy. The
            // original reader stays on StartObject for the delegated read below.
            while (readerClone.Read())
            {
                if (readerClone.TokenType == JsonTokenType.PropertyName)
                {
                    if (readerClone.ValueTextEquals(TypeDiscriminator))
                    {
                        // Moves from the property name to its value. A JSON null leaves the value
                        // null, which is then reported below as missing.
                        readerClone.Read();

                        typeDiscriminatorValue = readerClone.GetString();

                        break;
                    }

                    // Skips the value of any other property, so when the whole object is buffered,
                    // an "action" key nested inside another value is passed over.
                    readerClone.TrySkip();
                }
            }

            if (typeDiscriminatorValue == null)
                throw new JsonException("Missing required property: action");

            // Call the appropriate converter for the rest of reading
            // The converter will then read the entire object
            switch (typeDiscriminatorValue)
            {
                // Each case casts the converter that options resolves for the concrete type and
                // passes it the original reader, so that converter consumes the full object,
                // action included.
                case "storage:get":
                    return ((JsonConverter<MessageGet>)options
                            .GetConverter(typeof(MessageGet)))
                        .Read(ref reader, typeof(MessageGet), options);
                case "storage:clear":
                    return ((JsonConverter<MessageClear>)options
                            .GetConverter(typeof(MessageClear)))
                        .Read(ref reader, typeof(MessageClear), options);
                case "storage:save":
                    return ((JsonConverter<MessageSave>)options
                            .GetConverter(typeof(MessageSave)))
                        .Read(ref reader, typeof(MessageSave), options);
                case "storage:entries":
                    return ((JsonConverter<MessageEntries>)options
                            .GetConverter(typeof(MessageEntries)))
                        .Read(ref reader, typeof(MessageEntries), options);
            }

            // An action outside the four known values ends in ArgumentException, unlike the
            // JsonException thrown for structural problems above.
            throw new ArgumentException(
                $"Bad Action_ value: {typeDiscriminatorValue}"
            );
        }

        public override void Write(
            Utf8JsonWriter writer,
            Message value,
            JsonSerializerOptions options
        )
        {
            // Simply delegate the writing to the inner converter
            JsonSerializer.Serialize(writer, value, value.GetType(), options);
        }
    }
}
