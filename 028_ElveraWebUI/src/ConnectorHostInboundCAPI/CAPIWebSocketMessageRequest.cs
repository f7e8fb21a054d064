/*
 * Carries one document's web socket message as a string under the JSON key data, beside
 * documentID.
 */
namespace Elvera.WebUI.ConnectorHostInboundCAPI;

using System.Text.Json.Serialization;

public readonly record struct CAPIWebSocketMessageRequest(
    [property: JsonPropertyName("documentID")]
    string DocumentId, 
    [property: JsonPropertyName("data")]
    string Data
);
