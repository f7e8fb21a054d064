namespace Elvera.DisposableCheetah.Protocol;

using System.Collections.Generic;
using System.Text.Json.Serialization;

/// <summary>
/// Message with available actions from server.
/// </summary>
public class MessageAvailableActions : Message, ServerMessage, ProtocolMessage
{
    /// <summary>
    /// Gets the action. Will always be "disposable_cheetah:availableActions".
    /// </summary>
    [JsonPropertyName("action")]
    public string Action_ => "disposable_cheetah:availableActions";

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
    /// Gets or sets the list of actions.
    /// </summary>
    [JsonPropertyName("actions")]
    public IList<ActionDef> Actions { get; set; }
}
