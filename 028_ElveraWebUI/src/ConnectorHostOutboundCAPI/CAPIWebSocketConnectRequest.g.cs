using System.Text.Json.Serialization;
namespace Elvera.WebUI.ConnectorHostOutboundCAPI;

/// <param name="DocumentId">Client-generated unique document identifier.</param>
public readonly record struct CAPIWebSocketConnectRequest(
    [property: JsonPropertyName("documentID")] string DocumentId);
