namespace Elvera.DisposableCheetah.Protocol;

using System.Text.Json.Serialization;

/// <summary>
/// Server hints that may be added in invokeCommand request.
///
/// These hints are not part of public API and may change at any time.
/// </summary>
public class InvokeCommandMetadata
{
    /// <summary>
    /// Gets or sets a value indicating whether Elvera Editor may apply the rewrite result without highlighting it first.
    ///
    /// Server will be sending this flag in metadata for generative feedback responses to Elvera actions.
    /// </summary>
    [JsonPropertyName("trustResult")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public bool? TrustResult { get; set; }
}
