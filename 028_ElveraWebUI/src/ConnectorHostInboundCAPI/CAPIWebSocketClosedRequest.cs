/*
 * Carries one document's web socket close code, nullable reason and wasClean flag; its id key is
 * spelled documentID, with a capital ID.
 */
namespace Elvera.WebUI.ConnectorHostInboundCAPI;

using System.Text.Json.Serialization;

public readonly record struct CAPIWebSocketClosedRequest(
    [property: JsonPropertyName("documentID")]
    string DocumentId, 
    [property: JsonPropertyName("code")]
    int Code,
    [property: JsonPropertyName("reason")]
    string? Reason,
    [property: JsonPropertyName("wasClean")]
    bool WasClean
);
