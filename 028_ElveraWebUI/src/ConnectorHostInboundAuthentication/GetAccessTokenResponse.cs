/*
 * Holds an access token string and an integer expiresIn value, both read from camelCase JSON keys.
 */
namespace Elvera.WebUI.ConnectorHostInboundAuthentication;

using System.Text.Json.Serialization;

public readonly record struct GetAccessTokenResponse(
    [property: JsonPropertyName("accessToken")]
    string AccessToken, 
    [property: JsonPropertyName("expiresIn")]
    int ExpiresIn
);
