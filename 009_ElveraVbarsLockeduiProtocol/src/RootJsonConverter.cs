/*
 * Converts Root by delegating to the Message converter, so the JSON holds only the bare message
 * object with no wrapper property.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.VbarsLockedui.Protocol;

public class RootJsonConverter : JsonConverter<Root>
{
    public override Root Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        return new Root
        {
            Value = ((JsonConverter<Message>)options.GetConverter(typeof(Message))).Read(ref reader, typeof(Message), options)
        };
    }

    public override void Write(Utf8JsonWriter writer, Root value, JsonSerializerOptions options)
    {
        // A null Value is written as JSON null.
        JsonSerializer.Serialize(writer, value.Value, options);
    }
}
