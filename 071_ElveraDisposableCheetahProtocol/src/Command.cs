namespace Elvera.DisposableCheetah.Protocol;

using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// Command.
/// </summary>
[JsonConverter(typeof(CommandJsonConverter))]
public abstract class Command
{
    // Intentionally empty. Prepare for adding stuff in the future.
}

/// <summary>
/// JSON converter for Command.
/// </summary>
public class CommandJsonConverter : JsonConverter<Command>
{
    /// <inheritdoc/>
    public override Command Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // A copy of the struct reader, kept at the object's start for the second pass below.
        var readerClone = reader;

        // The object is parsed in full to read "kind", which also moves the original reader to the
        // object's end. That is the position the caller expects afterwards.
        var kind = JsonDocument.ParseValue(ref reader).RootElement.GetProperty("kind").GetString();

        // Adding a command type needs a case here as well as a subclass. An unknown or null kind
        // throws ArgumentException.
        return kind switch
        {
            "predefinedAction" => JsonSerializer.Deserialize<CommandPredefinedAction>(ref readerClone, options),
            "userPrompt" => JsonSerializer.Deserialize<CommandUserPrompt>(ref readerClone, options),
            _ => throw new ArgumentException($"Bad Kind value: {kind}"),
        };
    }

    /// <inheritdoc/>
    public override void Write(Utf8JsonWriter writer, Command value, JsonSerializerOptions options)
    {
        // GetType() makes the serializer use the subclass contract, so Kind and its fields are
        // written. Subclasses have no converter attribute, so this does not recurse.
        JsonSerializer.Serialize(writer, value, value.GetType(), options);
    }
}

/// <summary>
/// Predefined action command.
/// </summary>
public class CommandPredefinedAction : Command
{
    /// <summary>
    /// Gets the command kind. Will always be predefinedAction.
    /// </summary>
    [JsonPropertyName("kind")]
    public string Kind => "predefinedAction";

    /// <summary>
    /// Gets or sets the action identifier.
    /// </summary>
    [JsonPropertyName("actionIdentifier")]
    public ActionIdentifier ActionIdentifier { get; set; }

    /// <summary>
    /// Gets or sets (optional) predefined action arguments.
    /// To perform an action with a hint requiring modal dialog, you should first perform this action without arguments.
    /// </summary>
    [JsonPropertyName("args")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public IList<Arg> Args { get; set; }
}

/// <summary>
/// User prompt command.
/// </summary>
public class CommandUserPrompt : Command
{
    /// <summary>
    /// Gets the command kind. Will always be userPrompt.
    /// </summary>
    [JsonPropertyName("kind")]
    public string Kind => "userPrompt";

    /// <summary>
    /// Gets or sets the user prompt value.
    /// </summary>
    [JsonPropertyName("value")]
    public string Value { get; set; }
}
