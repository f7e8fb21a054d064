using System.Text.Json.Serialization;
namespace Elvera.WebUI.ConnectorHostOutboundCAPI;

/// <param name="DocumentId">Client-generated unique document identifier.</param>
/// <param name="Code">The WebSocket close status code. Should be non-zero, as 0 or missing will error. Defaults to 1000.</param>
public readonly record struct CAPIWebSocketCloseRequest(
    [property: JsonPropertyName("documentID")] string DocumentId,
    [property: JsonPropertyName("code")] int Code);
