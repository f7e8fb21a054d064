using System.Text.Json.Serialization;
namespace Elvera.WebUI.ConnectorHostOutboundAuthentication;

/// <param name="AccessToken">The authentication access token.</param>
/// <param name="ExpiresIn">The token expiration time in seconds.</param>
public readonly record struct AuthenticationDidChangeRequest(
    [property: JsonPropertyName("accessToken")] string AccessToken,
    [property: JsonPropertyName("expiresIn")] int ExpiresIn);
