namespace Elvera.DisposableCheetah.Protocol;

using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// Definition of an action argument in command message sent from server.
/// </summary>
[JsonConverter(typeof(ActionArgDefJsonConverter))]
public abstract class ActionArgDef
{
    // Intentionally empty. Prepare for adding stuff in the future.
}

/// <summary>
/// JSON converter for ActionArgDef.
/// </summary>
public class ActionArgDefJsonConverter : JsonConverter<ActionArgDef>
{
    /// <inheritdoc/>
    public override ActionArgDef Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // Utf8JsonReader is a struct, so this copy keeps its position at the start of the object.
        // ParseValue below moves the original reader past the whole object, which is where the
        // serializer expects Read to leave it.
        var readerClone = reader;

        // The discriminator is found by parsing the object first, so "valueType" may appear
        // anywhere among its properties. A missing property throws KeyNotFoundException, and a
        // non-string value throws InvalidOperationException.
        var valueType = JsonDocument.ParseValue(ref reader).RootElement.GetProperty("valueType").GetString();

        // Each new argument type needs its own case here. Any value not listed, including null,
        // throws ArgumentException.
        return valueType switch
        {
            "string" => JsonSerializer.Deserialize<ActionArgDefString>(ref readerClone, options),
            _ => throw new ArgumentException($"Bad ValueType_ value: {valueType}"),
        };
    }

    /// <inheritdoc/>
    public override void Write(Utf8JsonWriter writer, ActionArgDef value, JsonSerializerOptions options)
    {
        // Passing the runtime type makes the serializer write the subclass's own properties.
        // ActionArgDefString carries no converter attribute of its own, so this call does not come
        // back into this converter.
        JsonSerializer.Serialize(writer, value, value.GetType(), options);
    }
}

/// <summary>
/// Action argument definition of type string.
/// </summary>
public class ActionArgDefString : ActionArgDef
{
    /// <summary>
    /// Gets the value type. Will always be "string".
    /// </summary>
    [JsonPropertyName("valueType")]
    public string ValueType_ => "string";

    /// <summary>
    /// Gets or sets the label to be displayed to the user.
    /// </summary>
    [JsonPropertyName("label")]
    public string Label { get; set; }

    /// <summary>
    /// Gets or sets the argument name.
    /// </summary>
    [JsonPropertyName("name")]
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the (optional) hint to be displayed to the user.
    /// </summary>
    [JsonPropertyName("hint")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public ActionArgDefStringHint Hint { get; set; }
}

/// <summary>
/// Hint for ActionArgDefString.
/// </summary>
public class ActionArgDefStringHint
{
    /// <summary>
    /// Gets or sets the hint header.
    /// </summary>
    [JsonPropertyName("header")]
    public string Header { get; set; }

    /// <summary>
    /// Gets or sets the hint text.
    /// </summary>
    [JsonPropertyName("text")]
    public IList<string> Text { get; set; }
}
