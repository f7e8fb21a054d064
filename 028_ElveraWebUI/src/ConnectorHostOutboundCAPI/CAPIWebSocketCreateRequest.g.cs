using System.Text.Json.Serialization;
namespace Elvera.WebUI.ConnectorHostOutboundCAPI;

/// <param name="DocumentId">Client-generated unique document identifier.</param>
/// <param name="EndpointUrl">The WebSocket endpoint URL to connect to.</param>
public readonly record struct CAPIWebSocketCreateRequest(
    [property: JsonPropertyName("documentID")] string DocumentId,
    [property: JsonPropertyName("endpointUrl")] string EndpointUrl);
