/*
 * Defines how callers seed, read and revoke OAuth2 tokens, with an event announcing invalidation;
 * reads return an Option so that None can demand reauthentication.
 */
using System.Threading.Tasks;
using Elvera.Common.Batteries.Events;
using Elvera.Services.OAuth2.Models;
using LanguageExt;

namespace Elvera.Services.OAuth2.Interfaces
{
    public interface ITokensManager
    {
        event Event TokensInvalidated;

        /// <returns>None - reauth is required, Some - ok.</returns>
        Task<Option<OAuth2Tokens>> GetTokens();
        Task InitializeTokens(OAuth2Tokens initialTokens);
        Task RevokeTokens();
    }
}
