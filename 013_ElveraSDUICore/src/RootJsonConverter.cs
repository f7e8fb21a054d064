/*
 * Makes Root transparent in JSON: Read deserializes the whole token as Content and stores it in
 * Value, and Write emits Value alone for a plain Root, so a Root and its Content share one JSON
 * shape. Subclasses take a separate path keyed on their runtime type.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    public class RootJsonConverter : JsonConverter<Root>
    {
        public override Root Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            // The Content read uses the same options, so whatever converters those options or the
            // Content type carry decide how the token is parsed.
            return new Root
            {
                Value = JsonSerializer.Deserialize<Content>(
                    ref reader,
                    options),
            };
        }

        public override void Write(
            Utf8JsonWriter writer,
            Root value,
            JsonSerializerOptions options)
        {
            // Subclasses carry their own members, so they are written by their runtime type.
            if (value != null && value.GetType() != typeof(Root))
            {
                JsonSerializer.Serialize(writer, value, value.GetType(), options);
                return;
            }

            JsonSerializer.Serialize(
                writer,
                value.Value,
                options);
        }
    }
}
