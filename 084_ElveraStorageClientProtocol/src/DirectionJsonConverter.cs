/*
 * Maps Direction to and from the JSON strings "descending" and "ascending", and rejects any other
 * text on read.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.StorageClient.Protocol
{
    public class DirectionJsonConverter : JsonConverter<Direction>
    {
        public override Direction Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options
        )
        {
            // GetString throws unless the token is a string or null. A JSON null gives null, which
            // matches no case below and so reaches the throw.
            var enumString = reader.GetString();

            // Matching is exact and case-sensitive, so "Ascending" is rejected.
            switch (enumString)
            {
                case "descending":
                    return Direction.Descending;
                case "ascending":
                    return Direction.Ascending;
            }

            // Unknown text raises ArgumentException rather than JsonException.
            throw new ArgumentException(
                $"Bad Direction value: {enumString}"
            );
        }

        public override void Write(
            Utf8JsonWriter writer,
            Direction value,
            JsonSerializerOptions options
        )
        {
            // Writes the lowercase wire name as a JSON string through the serializer.
            switch (value)
            {
                case Direction.Descending:
                    JsonSerializer.Serialize(writer, "descending", options);
                    break;
                case Direction.Ascending:
                    JsonSerializer.Serialize(writer, "ascending", options);
                    break;
            }
        }
    }
}
