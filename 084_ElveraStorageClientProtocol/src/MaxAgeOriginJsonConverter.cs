/*
 * Maps MaxAgeOrigin to and from the JSON strings "write" and "read-write". The hyphenated wire
 * form differs from the member name ReadWrite.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.StorageClient.Protocol
{
    public class MaxAgeOriginJsonConverter : JsonConverter<MaxAgeOrigin>
    {
        public override MaxAgeOrigin Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options
        )
        {
            // A JSON null yields null here, which matches neither case and falls through to the
            // throw.
            var enumString = reader.GetString();

            // Comparison is exact and case-sensitive, so "readWrite" or "Write" is rejected.
            switch (enumString)
            {
                case "write":
                    return MaxAgeOrigin.Write;
                case "read-write":
                    return MaxAgeOrigin.ReadWrite;
            }

            // Unrecognized text surfaces as ArgumentException, not JsonException.
            throw new ArgumentException(
                $"Bad MaxAgeOrigin value: {enumString}"
            );
        }

        public override void Write(
            Utf8JsonWriter writer,
            MaxAgeOrigin value,
            JsonSerializerOptions options
        )
        {
            // Emits the wire string for each member as a JSON string value.
            switch (value)
            {
                case MaxAgeOrigin.Write:
                    JsonSerializer.Serialize(writer, "write", options);
                    break;
                case MaxAgeOrigin.ReadWrite:
                    JsonSerializer.Serialize(writer, "read-write", options);
                    break;
            }
        }
    }
}
