using System.Net.Http;
using System.Threading.Tasks;
using Elvera.Desktop.BusinessMetric.Abstractions;
using Elvera.Services.Common.Interfaces;

namespace Elvera.Services.Auth
{
    /// <summary>
    /// Puts the auth service session's tokens on a request, as the headers "bramemex", "csrf" and
    /// "tdi"; a session without tokens adds none.
    /// </summary>
    internal class BramemexHttpRequestAuthorizer : IHttpRequestAuthorizer
    {
        private readonly AuthSession _authSession;

        public BramemexHttpRequestAuthorizer(AuthSession authSession)
        {
            _authSession = authSession;
        }

        public async Task<(AuthorizationType, AuthorizationTokenType)> AddAuthHeaders(HttpRequestMessage requestMessage)
        {
            var (tokens, authResult) = await _authSession.RefreshAuth(true);
            tokens.IfLeft(maybeTokens => maybeTokens.Iter(authTokens =>
            {
                requestMessage.Headers.Add("bramemex", authTokens.AuthToken);
                requestMessage.Headers.Add("csrf", authTokens.CsrfToken ?? string.Empty);
                requestMessage.Headers.Add("tdi", authTokens.TdiToken ?? string.Empty);
            }));
            return (authResult.AuthorizationType, AuthorizationTokenType.Bramemex);
        }
    }
}
