/*
 * Reads and writes RemSize as the bare JSON number in Value, so 1.5 maps to a RemSize whose Value
 * is 1.5 and back again.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    public class RemSizeJsonConverter : JsonConverter<RemSize>
    {
        public override RemSize Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            // The number goes through the caller's options, so a quoted "1.5" is only accepted
            // when those options allow reading numbers from strings.
            return new RemSize
            {
                Value = JsonSerializer.Deserialize<float>(
                    ref reader,
                    options),
            };
        }

        public override void Write(
            Utf8JsonWriter writer,
            RemSize value,
            JsonSerializerOptions options)
        {
            JsonSerializer.Serialize(
                writer,
                value.Value,
                options);
        }
    }
}
