namespace Elvera.DisposableCheetah.Protocol;

using System.Text.Json.Serialization;

/// <summary>
/// Message for getting available actions from server.
/// </summary>
public class MessageGetActions : Message, ClientMessage, ProtocolMessage
{
    /// <summary>
    /// Gets the action. Will always be "disposable_cheetah:getActions".
    /// </summary>
    [JsonPropertyName("action")]
    public string Action_ => "disposable_cheetah:getActions";

    /// <summary>
    /// Gets or sets the message ID.
    /// Identifies a single request sent from the client and its result or a single unsolicited result sent from the server.
    /// </summary>
    [JsonPropertyName("id")]
    public new int Id { get; set; }

    /// <summary>
    /// Gets or sets the correlation ID.
    /// </summary>
    [JsonPropertyName("correlationId")]
    public new string CorrelationId { get; set; }

    /// <summary>
    /// Gets or sets the debug info JSON.
    /// This field should not be interpreted by the clients in any way.
    /// </summary>
    [JsonPropertyName("debugInfoJson")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public new string DebugInfoJson { get; set; }

    /// <summary>
    /// Gets or sets the revision ID of the document this command message applies to.
    /// </summary>
    [JsonPropertyName("rev")]
    public int Rev { get; set; }

    /// <summary>
    /// Gets or sets the requested generation mode.
    /// </summary>
    [JsonPropertyName("generationMode")]
    public GenerationMode GenerationMode { get; set; }

    /// <summary>
    /// Gets or sets the text scope for which actions are requested.
    /// If not provided, the server will request actions for the whole doc.
    /// </summary>
    [JsonPropertyName("textScope")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public TextRange TextScopeOptional { get; set; }
}
