namespace Elvera.WebUI.Connector;

using System.Text.Json.Serialization;

/// <param name="DocumentId">The document identifier of the text ranges.</param>
/// <param name="Revision">The editor client's revision number at the time of the request.</param>
/// <param name="Changes">The <see cref="DocumentTextChange"/> to apply.</param>
public readonly record struct ApplyDocumentTextChangeRequest(
    [property: JsonPropertyName("documentID")] string DocumentId,
    [property: JsonPropertyName("revision")] int Revision,
    [property: JsonPropertyName("changes")] DocumentTextChange Changes);
