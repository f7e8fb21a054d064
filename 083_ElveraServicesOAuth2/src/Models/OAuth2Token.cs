/*
 * Binds the snake_case fields of an OAuth 2.0 token response to C# properties.
 */
using System.Text.Json.Serialization;

namespace Elvera.Services.OAuth2.Models
{
    public class OAuth2Token
    {
        [JsonPropertyName("access_token")]
        public string AccessToken { get; set; }

        [JsonPropertyName("refresh_token")]
        public string RefreshToken { get; set; }

        /// <summary>
        /// OAuth 2.0 gives this lifetime in seconds.
        /// </summary>
        [JsonPropertyName("expires_in")]
        public int ExpiresIn { get; set; }
    }
}
