/*
 * Contract for storing, reading and removing user account credentials. Storing takes optional
 * tokens and an optional user name, and both other calls return optional credentials.
 */
using System.Threading.Tasks;
using LanguageExt;
using Elvera.Services.Auth.Data;
using Elvera.Services.OAuth2.Models;

namespace Elvera.Services.Auth.Interfaces
{
    public interface IBramemexTokenManager
    {
        bool HasTokens { get; }

        Task StoreCredentials(Option<BramemexTokens> maybeNewTokens, Option<string> maybeUserName);
        Task<Option<UserAccountCredentials>> RemoveTokens();
        Task<Option<UserAccountCredentials>> GetUserAccountCredentials();
    }
}
