/*
 * Carries only a document ID, serialized under the JSON name documentID.
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostInbound;

public readonly record struct GetDocumentRevisionStateRequest(
    [property: JsonPropertyName("documentID")]
    string DocumentId
);
