/*
 * Carries the payload for an authentication change; either credential set may be null, and both
 * serialise under camelCase JSON names.
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.AuthenticationClient;

public readonly record struct AuthenticationDidChangeRequest(BrameMex? BrameMex, OAuth2? OAuth2)
{
    [JsonPropertyName("brameMex")]
    public BrameMex? BrameMex { get; init; } = BrameMex;
    
    [JsonPropertyName("oAuth2")]
    public OAuth2? OAuth2 { get; init; } = OAuth2;
}
