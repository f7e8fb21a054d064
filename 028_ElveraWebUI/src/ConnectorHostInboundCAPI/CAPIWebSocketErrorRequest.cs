/*
 * Carries one document's web socket error with a nullable message, read from the keys documentID
 * and message.
 */
namespace Elvera.WebUI.ConnectorHostInboundCAPI;

using System.Text.Json.Serialization;

public readonly record struct CAPIWebSocketErrorRequest(
    [property: JsonPropertyName("documentID")]
    string DocumentId, 
    [property: JsonPropertyName("message")]
    string? Message
);
