namespace Elvera.DisposableCheetah.Protocol;

using System;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// ActionIdentifier.
/// </summary>
[JsonConverter(typeof(ActionIdentifierJsonConverter))]
public abstract class ActionIdentifier
{
    // Intentionally empty. Prepare for adding stuff in the future.
}

/// <summary>
/// JSON converter for ActionIdentifier.
/// </summary>
public class ActionIdentifierJsonConverter : JsonConverter<ActionIdentifier>
{
    /// <inheritdoc/>
    public override ActionIdentifier Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // The copy still points at the object's start. It is read again below once the kind is
        // known.
        var readerClone = reader;

        // Reading the "kind" property first means the object is parsed twice, once here and once
        // by the concrete deserialize below.
        var kind = JsonDocument.ParseValue(ref reader).RootElement.GetProperty("kind").GetString();

        // Only "id" and "label" are accepted. Any other kind, or a null kind, throws
        // ArgumentException.
        return kind switch
        {
            "id" => JsonSerializer.Deserialize<ActionIdentifierId>(ref readerClone, options),
            "label" => JsonSerializer.Deserialize<ActionIdentifierLabel>(ref readerClone, options),
            _ => throw new ArgumentException($"Bad Kind value: {kind}"),
        };
    }

    /// <inheritdoc/>
    public override void Write(Utf8JsonWriter writer, ActionIdentifier value, JsonSerializerOptions options)
    {
        // Serializing as the concrete type writes Kind and Value. Serializing as the abstract base
        // would loop back into this converter.
        JsonSerializer.Serialize(writer, value, value.GetType(), options);
    }
}

/// <summary>
/// Action identifier by Id.
/// </summary>
public class ActionIdentifierId : ActionIdentifier
{
    /// <summary>
    /// Gets the action kind. Will always be id.
    /// </summary>
    [JsonPropertyName("kind")]
    public string Kind => "id";

    /// <summary>
    /// The action ID value to choose.
    /// </summary>
    [JsonPropertyName("value")]
    public string Value { get; set; }
}

/// <summary>
/// Action identifier by Label.
/// </summary>
public class ActionIdentifierLabel : ActionIdentifier
{
    /// <summary>
    /// Gets the action kind. Will always be label.
    /// </summary>
    [JsonPropertyName("kind")]
    public string Kind => "label";

    /// <summary>
    /// The label value to choose.
    /// </summary>
    [JsonPropertyName("value")]
    public string Value { get; set; }
}
