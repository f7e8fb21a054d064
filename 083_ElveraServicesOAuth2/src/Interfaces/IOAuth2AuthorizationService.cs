using System.Threading;
using System.Threading.Tasks;
using Elvera.Desktop.BusinessMetric.Abstractions;
using Elvera.Services.OAuth2.Models;
using LanguageExt;

namespace Elvera.Services.OAuth2.Interfaces
{
    /// <summary>
    /// Calls of the OAuth2 endpoints: token refresh, the exchange of the auth service's own session
    /// for OAuth2 tokens, and the user's data.
    /// </summary>
    public interface IOAuth2AuthorizationService
    {
        Task<AuthorizationResult> RefreshToken(string refreshToken, CancellationToken cancellationToken);

        Task<AuthorizationResult> ExchangeBramemexToken(string authToken, string tdiToken, CancellationToken cancellationToken);

        /// <summary>
        /// Reads the user with the access token, or with the given session tokens when the access
        /// token is null; the answer then also carries that session's (possibly renewed) tokens.
        /// </summary>
        Task<(ResponseContent, Option<UserData>, Option<BramemexTokens>)> GetUserData(
            string accessToken,
            CancellationToken cancellationToken,
            AuthorizationType authorizationType = AuthorizationType.OAuth2Migrated,
            BramemexTokens credentials = null);

        /// <summary>
        /// Stores a field of the user's data; a refused request throws.
        /// </summary>
        Task SaveUserData(string accessToken, string field, string value, CancellationToken cancellationToken);
    }
}
