using System;
using LanguageExt;

namespace Elvera.Services.OAuth2.Models
{
    /// <summary>
    /// An access token with the refresh token that renews it and the local time it expires at.
    /// </summary>
    public class OAuth2Tokens
    {
        public OAuth2Tokens(string accessToken, string refreshToken, DateTime expirationTime)
        {
            AccessToken = accessToken;
            RefreshToken = refreshToken;
            ExpirationTime = expirationTime;
        }

        public string AccessToken { get; }
        public string RefreshToken { get; }
        public DateTime ExpirationTime { get; }

        /// <summary>
        /// The issued tokens of a successful result, expiring ExpiresIn seconds from now; None for a
        /// failed one.
        /// </summary>
        public static Option<OAuth2Tokens> FromAuthorizationResult(AuthorizationResult authorizationResult)
        {
            var token = authorizationResult.Token;
            if (authorizationResult.Status != AuthorizationStatus.Success || token == null)
            {
                return Prelude.None;
            }

            return new OAuth2Tokens(token.AccessToken, token.RefreshToken, DateTime.Now.AddSeconds(token.ExpiresIn));
        }
    }
}
