using System.Text.Json;
using Elvera.Services.OAuth2.Models;
using LanguageExt;

namespace Elvera.Services.OAuth2.Parsers
{
    /// <summary>
    /// Reads the JSON answers of the OAuth2 endpoints.
    /// </summary>
    public static class OAuth2ResponseParser
    {
        /// <summary>
        /// A 2xx answer holding an access token is a success; anything else is an error with the
        /// answer's status.
        /// </summary>
        public static AuthorizationResult ParseTokenResponse(int statusCode, string json)
        {
            var token = statusCode >= 200 && statusCode < 300 ? TryParse<OAuth2Token>(json) : null;
            return string.IsNullOrEmpty(token?.AccessToken)
                ? new AuthorizationResult(AuthorizationStatus.Error, statusCode)
                : new AuthorizationResult(AuthorizationStatus.Success, statusCode, token);
        }

        public static Option<UserData> ParseUserData(string json) => Prelude.Optional(TryParse<UserData>(json));

        private static T TryParse<T>(string json) where T : class
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
