/*
 * Holds an OAuth2 access token, refresh token and lifetime in whole seconds, with each property
 * bound to a camelCase JSON name for serialisation.
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.AuthenticationClient;

public readonly record struct OAuth2(string AccessToken, string RefreshToken, int ExpirationInSeconds)
{
    [JsonPropertyName("accessToken")]
    public string AccessToken { get; init; } = AccessToken;
    
    [JsonPropertyName("refreshToken")]
    public string RefreshToken { get; init; } = RefreshToken;
    
    [JsonPropertyName("expirationInSeconds")]
    public int ExpirationInSeconds { get; init; } = ExpirationInSeconds;
}
