/*
 * Wraps a single Message so that a whole payload is read or written as the bare message object,
 * with no wrapper property of its own.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.vBarFeedback.Protocol;

[JsonConverter(typeof(RootJsonConverter))]
public class Root
{
    public Message Value { get; set; }
}

public class RootJsonConverter : JsonConverter<Root>
{
    public override Root Read(
        ref Utf8JsonReader reader,
        Type typeToConvert,
        JsonSerializerOptions options)
    {
        // Fetches the converter for Message, which its attribute sets to MessageJsonConverter, so
        // the action field chooses the concrete message type.
        JsonConverter<Message> jsonConverter = (JsonConverter<Message>)options.GetConverter(typeof(Message));
        var root = new Root
        {
            Value = jsonConverter.Read(ref reader, typeof(Message), options),
        };
        return root;
    }

    public override void Write(
        Utf8JsonWriter writer,
        Root value,
        JsonSerializerOptions options)
    {
        JsonSerializer.Serialize(writer, value.Value, options);
    }
}
