using System.Text.Json.Serialization;

namespace Elvera.WebUI.CapiClient;

/// <summary>
/// Wire keys come from the attributes, not the property names. A default instance has every string
/// null.
/// </summary>
public readonly record struct CapiAlertRemovedRequest(string SessionId, string DocumentId, string AlertId, string Reason)
{
    /// <summary>
    /// Session ID of the document.
    /// </summary>
    /// <value>The session identifier.</value>
    [JsonPropertyName("sessionID")]
    public string SessionId { get; init; } = SessionId;
    
    /// <summary>
    /// Document ID to check.
    /// </summary>
    /// <value>The document identifier.</value>
    [JsonPropertyName("documentID")]
    public string DocumentId { get; init; } = DocumentId;
    
    /// <summary>
    /// Names the removed alert. Its JSON key is "alertID", so renaming the property keeps the wire
    /// format.
    /// </summary>
    [JsonPropertyName("alertID")]
    public string AlertId { get; init; } = AlertId;
    
    [JsonPropertyName("reason")]
    public string Reason { get; init; } = Reason;
}
