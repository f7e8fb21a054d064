namespace Elvera.WebUI.Connector;

using System.Text.Json.Serialization;

/// <param name="DocumentId">The document label associated with the geometry request.</param>
/// <param name="Revision">The editor client's revision number at the time of the request.</param>
/// <param name="Ranges">Multiple <see cref="TextRange"/> values that should be selected by the editor client.</param>
public readonly record struct SetDocumentSelectedTextRangesRequest(
    [property: JsonPropertyName("documentID")] string DocumentId,
    [property: JsonPropertyName("revision")] int Revision,
    [property: JsonPropertyName("ranges")] TextRange[] Ranges);
