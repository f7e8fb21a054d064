namespace Elvera.DisposableCheetah.Protocol;

using System;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// Root of the schema to avoid top-level scalars.
/// </summary>
[JsonConverter(typeof(RootJsonConverter))]
public class Root
{
    /// <summary>
    /// Gets or sets the message value.
    /// </summary>
    public Message Value { get; set; }
}

/// <summary>
/// JSON converter for Root.
/// </summary>
public class RootJsonConverter : JsonConverter<Root>
{
    /// <inheritdoc/>
    public override Root Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // Root has no JSON shape of its own. Its JSON is exactly the message object, with no
        // wrapper property around it.
        return new Root { Value = JsonSerializer.Deserialize<Message>(ref reader, options) };
    }

    /// <inheritdoc/>
    public override void Write(Utf8JsonWriter writer, Root value, JsonSerializerOptions options)
    {
        // This writes the bare message object, so Read can parse the same JSON back. If Value is
        // null, the JSON literal null is written.
        JsonSerializer.Serialize(writer, value.Value, options);
    }
}
