/*
 * Contract for storing OAuth2 tokens, reading them after any needed refresh, clearing them, and
 * signalling when they become invalid.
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
        Task<Option<OAuth2Tokens>> GetTokens();
        Task InitializeTokens(OAuth2Tokens initialTokens);
        Task RevokeTokens();
    }
}
