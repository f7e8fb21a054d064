/*
 * Maps OrderBy to and from the hyphenated JSON strings "creation-time" and "expiration-time", and
 * rejects anything else on read.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.StorageClient.Protocol
{
    public class OrderByJsonConverter : JsonConverter<OrderBy>
    {
        public override OrderBy Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options
        )
        {
            // A JSON null gives null here, which matches no case and reaches the throw. Non-string
            // tokens make GetString throw.
            var enumString = reader.GetString();

            // Matching is exact, so "CreationTime" or "creation_time" is rejected.
            switch (enumString)
            {
                case "creation-time":
                    return OrderBy.CreationTime;
                case "expiration-time":
                    return OrderBy.ExpirationTime;
            }

            // Failure is reported as ArgumentException carrying the offending text.
            throw new ArgumentException(
                $"Bad OrderBy value: {enumString}"
            );
        }

        public override void Write(
            Utf8JsonWriter writer,
            OrderBy value,
            JsonSerializerOptions options
        )
        {
            // Each member is written as its hyphenated name through the serializer.
            switch (value)
            {
                case OrderBy.CreationTime:
                    JsonSerializer.Serialize(writer, "creation-time", options);
                    break;
                case OrderBy.ExpirationTime:
                    JsonSerializer.Serialize(
                        writer,
                        "expiration-time",
                        options
                    );
                    break;
            }
        }
    }
}
