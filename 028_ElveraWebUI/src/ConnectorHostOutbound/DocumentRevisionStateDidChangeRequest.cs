/*
 * Reports the new state of one numbered document revision; JsonPropertyName fixes the key
 * "documentID" whatever naming policy the serializer uses.
 */
using System.Text.Json.Serialization;
using Elvera.WebUI.ConnectorHostShared;


namespace Elvera.WebUI.ConnectorHostOutbound;


public readonly record struct DocumentRevisionStateDidChangeRequest(
    [property: JsonPropertyName("documentID")]
    string DocumentId,
    [property: JsonPropertyName("revision")]
    int Revision,
    [property: JsonPropertyName("state")]
    DocumentRevisionState State
);
