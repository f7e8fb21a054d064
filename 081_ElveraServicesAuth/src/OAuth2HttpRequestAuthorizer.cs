using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Elvera.Desktop.BusinessMetric.Abstractions;
using Elvera.Services.Common.Interfaces;

namespace Elvera.Services.Auth
{
    /// <summary>
    /// Puts the OAuth2 session's access token on a request as a bearer token (renewed first when it
    /// expired); a session without valid tokens adds none.
    /// </summary>
    internal class OAuth2HttpRequestAuthorizer : IHttpRequestAuthorizer
    {
        private readonly OAuth2AuthSession _oAuth2Session;

        public OAuth2HttpRequestAuthorizer(OAuth2AuthSession oAuth2Session)
        {
            _oAuth2Session = oAuth2Session;
        }

        public async Task<(AuthorizationType, AuthorizationTokenType)> AddAuthHeaders(HttpRequestMessage requestMessage)
        {
            var tokens = await _oAuth2Session.GetCurrentTokensIfValid();
            tokens.Iter(oAuth2Tokens => requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", oAuth2Tokens.AccessToken));
            return (AuthorizationType.OAuth2Migrated, AuthorizationTokenType.OAuth2);
        }
    }
}
