using System.Text.Json.Serialization;
namespace Elvera.WebUI.ConnectorHostOutboundCAPI;

/// <param name="DocumentId">Client-generated unique document identifier.</param>
/// <param name="Data">Data to send over the WebSocket connection for the given documentId.</param>
public readonly record struct CAPIWebSocketSendRequest(
    [property: JsonPropertyName("documentID")] string DocumentId,
    [property: JsonPropertyName("data")] string Data);
