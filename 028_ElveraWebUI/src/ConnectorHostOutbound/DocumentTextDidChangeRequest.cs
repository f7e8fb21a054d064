/*
 * Reports a text edit to a document at a given revision; "changes" holds a single
 * DocumentTextChange value, not an array.
 */
using System.Text.Json.Serialization;
using Elvera.WebUI.ConnectorHostShared;


namespace Elvera.WebUI.ConnectorHostOutbound;


public readonly record struct DocumentTextDidChangeRequest(
    [property: JsonPropertyName("documentID")]
    string DocumentId,
    [property: JsonPropertyName("revision")]
    int Revision,
    [property: JsonPropertyName("changes")]
    DocumentTextChange Changes
);
