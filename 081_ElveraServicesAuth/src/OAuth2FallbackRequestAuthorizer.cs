using System.Net.Http;
using System.Threading.Tasks;
using Elvera.Desktop.BusinessMetric.Abstractions;
using Elvera.Services.Auth.Data;
using Elvera.Services.Auth.Interfaces;
using Elvera.Services.Common.Interfaces;
using Elvera.Services.OAuth2.Models;
using LanguageExt;

namespace Elvera.Services.Auth
{
    /// <summary>
    /// First try to get an OAuth2 token, use a BrameMex token only if OAuth2 didn't work
    /// </summary>
    internal class OAuth2FallbackRequestAuthorizer : IHttpRequestAuthorizer
    {
        private readonly OAuth2FallbackSession _oAuth2FallbackSession;
        private readonly IHttpRequestAuthorizer _bramemexHttpRequestAuthorizer;
        private readonly IHttpRequestAuthorizer _oAuth2HttpRequestAuthorizer;

        public OAuth2FallbackRequestAuthorizer(
            OAuth2FallbackSession oAuth2FallbackSession,
            IHttpRequestAuthorizer bramemexHttpRequestAuthorizer,
            IHttpRequestAuthorizer oAuth2HttpRequestAuthorizer)
        {
            _oAuth2FallbackSession = oAuth2FallbackSession;
            _bramemexHttpRequestAuthorizer = bramemexHttpRequestAuthorizer;
            _oAuth2HttpRequestAuthorizer = oAuth2HttpRequestAuthorizer;
        }

        public async Task<(AuthorizationType, AuthorizationTokenType)> AddAuthHeaders(HttpRequestMessage requestMessage)
        {
            // Refreshes the session before every request, so each request gets a current token.
            var (tokens, authResult) = await _oAuth2FallbackSession.RefreshAuth(true, true);

            // The session returns one token kind; an OAuth2 token goes to the OAuth2 authorizer,
            // otherwise the BrameMex authorizer adds the headers.
            var (_, authorizationTokenType) = await tokens.Match(
                oauth2Token => _oAuth2HttpRequestAuthorizer.AddAuthHeaders(requestMessage),
                authToken => _bramemexHttpRequestAuthorizer.AddAuthHeaders(requestMessage));

            // The authorization type comes from the refresh result, while the token type comes
            // from whichever authorizer actually added the headers.
            return (authResult.AuthorizationType, authorizationTokenType);
        }
    }
}
