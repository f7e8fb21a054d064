using System.Text.Json.Serialization;

namespace Elvera.WebUI.CapiClient;

/// <summary>
/// Properties restate the constructor parameters only to attach their JSON key names.
/// </summary>
public readonly record struct CapiTextRevisionRequest(string SessionId, string DocumentId, int DocumentRevision, int CapiRevision)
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
    /// Document revision corresponding to the text.
    /// </summary>
    /// <value>The document revision.</value>
    [JsonPropertyName("documentRevision")]
    public int DocumentRevision { get; init; } = DocumentRevision;
    
    /// <summary>
    /// A second revision counter sent beside DocumentRevision so the two can be paired. Both are
    /// plain ints with no range check.
    /// </summary>
    [JsonPropertyName("capiRevision")]
    public int CapiRevision { get; init; } = CapiRevision;
}
