/*
 * Declares an auth session contract extending IAuthSession: starting sign-in, completing OAuth
 * from supplied details, logging out, building an authorization URL, saving a custom user-data
 * field and creating an authorizer for outgoing HTTP requests.
 */
using System;
using System.Threading.Tasks;
using Elvera.Auth.Interfaces;
using Elvera.Http;
using Elvera.Services.Auth.Data;
using Elvera.Services.Common.Interfaces;
using LanguageExt;

namespace Elvera.Services.Auth.Interfaces
{
    public interface IBramemexAuthSession : IAuthSession
    {
        /// <summary>
        /// Tokens are wrapped in Option, so callers must handle the case where the session holds
        /// none.
        /// </summary>
        Option<AuthTokens> AuthTokens { get; }
        Task<AuthResult> StartAuthAsync();
        Task<AuthResult> StartOAuthAsync(OAuthDetails oauthDetails);
        Task<AuthResult> LogOutAsync(UserAccountCredentials creds);
        Task<String> GetAuthUrl(AuthIntent authIntent, String codeChallenge, Boolean askUpgrade, String secretRandomCookieQueryParam, Option<String> signupTargetPage);

        Task SaveCustomFieldToUserData(UserAccountCredentials creds, String field, String value);
        IHttpRequestAuthorizer CreateHttpRequestAuthorizer();
    }
}
