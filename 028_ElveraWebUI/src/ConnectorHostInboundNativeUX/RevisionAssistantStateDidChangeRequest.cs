/*
 * Pairs a document identifier string with a revision assistant state, stored under the JSON keys
 * documentId and revisionAssistantState.
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostInboundNativeUX;

public readonly record struct RevisionAssistantStateDidChangeRequest(
    [property: JsonPropertyName("documentId")]
    string DocumentId,
    [property: JsonPropertyName("revisionAssistantState")]
    RevisionAssistantState RevisionAssistantState
);
