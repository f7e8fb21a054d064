/*
 * Carries a text change for a document as a JSON message, serialized under the wire names
 * documentID, revision and changes.
 */
using System.Text.Json.Serialization;
using Elvera.WebUI.ConnectorHostShared;

namespace Elvera.WebUI.ConnectorHostInbound;

public readonly record struct ApplyDocumentTextChangeRequest(
    [property: JsonPropertyName("documentID")]
    string DocumentId,
    [property: JsonPropertyName("revision")]
    int Revision,
    [property: JsonPropertyName("changes")]
    DocumentTextChange Changes
);
