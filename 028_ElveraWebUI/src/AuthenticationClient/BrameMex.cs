/*
 * Holds four BrameMex credential strings for JSON exchange; each property is declared explicitly
 * and set from its constructor parameter so that it can carry a camelCase JSON name.
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.AuthenticationClient;

public readonly record struct BrameMex(string Token, string CsrfToken, string TdiToken, string SecurityPolicy)
{
    [JsonPropertyName("token")]
    public string Token { get; init; } = Token;
    
    [JsonPropertyName("csrfToken")]
    public string CsrfToken { get; init; } = CsrfToken;
    
    [JsonPropertyName("tdiToken")]
    public string TdiToken { get; init; } = TdiToken;
    
    [JsonPropertyName("securityPolicy")]
    public string SecurityPolicy { get; init; } = SecurityPolicy;
}
