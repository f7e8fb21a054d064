/*
 * Reads and writes Id as the plain JSON string in Value, with no wrapping object: "abc" becomes an
 * Id whose Value is "abc", and writing that Id gives "abc" back.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    public class IdJsonConverter : JsonConverter<Id>
    {
        public override Id Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            // By default the serializer returns a null Id for a JSON null without calling this
            // method; a number token fails in the string read.
            return new Id
            {
                Value = JsonSerializer.Deserialize<string>(
                    ref reader,
                    options),
            };
        }

        public override void Write(
            Utf8JsonWriter writer,
            Id value,
            JsonSerializerOptions options)
        {
            JsonSerializer.Serialize(
                writer,
                value.Value,
                options);
        }
    }
}
