namespace Elvera.DisposableCheetah.Protocol;

using System.Collections.Generic;
using System.Text.Json.Serialization;

/// <summary>
/// Resulting message after request completes successfully.
/// </summary>
public class MessageResultSuccess : Message, ServerMessage, ProtocolMessage
{
    /// <summary>
    /// Gets the action. Will always be "disposable_cheetah:resultSuccess".
    /// </summary>
    [JsonPropertyName("action")]
    public string Action_ => "disposable_cheetah:resultSuccess";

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
    /// Gets or sets the rewritten text. The text quills should be replaced entirely with this value.
    /// </summary>
    [JsonPropertyName("rewrittenText")]
    public string RewrittenText { get; set; }

    /// <summary>
    /// Gets or sets the remote diff. Will contain changes in all quills except the first one.
    /// </summary>
    [JsonPropertyName("rewrittenTextDelta")]
    public object RewrittenTextDelta { get; set; }

    /// <summary>
    /// Gets or sets the remaining number of prompts that the user has as of the time of the response.
    /// </summary>
    [JsonPropertyName("usageLimits")]
    public UsageLimits UsageLimits { get; set; }

    /// <summary>
    /// Gets or sets the metadata.
    /// </summary>
    [JsonPropertyName("meta")]
    public ResultMetadata Meta { get; set; }
}

/// <summary>
/// Server hints that can be added in MessageResultSuccess.
///
/// These hints are not part of public API and may change at any time.
/// </summary>
public class ResultMetadata
{
    /// <summary>
    /// Gets or sets a list of alert IDs that should be accepted when applying a rewrite.
    ///
    /// Optimization for reporting about use of rewrite suggestions. Should happen as soon as the
    /// backend gets notified about any part of the suggested rewrite being accepted.
    /// </summary>
    [JsonPropertyName("onApplyAcceptAlerts")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public IList<int> OnApplyAcceptAlerts { get; set; }

    /// <summary>
    /// Gets or sets a list of alert IDs that should be ignored when applying a rewrite.
    ///
    /// Optimization for reporting about use of rewrite suggestions. Should happen as soon as the
    /// backend gets notified about any part of the suggested rewrite being discarded.
    /// </summary>
    [JsonPropertyName("onApplyIgnoreAlerts")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public IList<int> OnApplyIgnoreAlerts { get; set; }
}
