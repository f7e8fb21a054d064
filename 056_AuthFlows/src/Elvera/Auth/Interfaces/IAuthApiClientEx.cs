/*
 * Declares a Task-based authentication client whose log-in and user-or-anonymous lookups return an
 * AuthResult wrapping an auth status over extended details.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.FSharp.Core;
using Elvera.Http.ResponseHandling;
using Elvera.Http;
using Elvera.Auth.Data;

namespace Elvera.Auth.Interfaces
{
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public interface IAuthApiClientEx
    {
        Task<AuthResult<AuthStatusInternal<AuthDetailsEx>>> GetUserOrAnonymousEx(AnonymousAuthDetails p0);

        Task LogOutEx(string token, FSharpOption<string> csrfToken, FSharpOption<string> tdiToken);

        Task<AuthResult<AuthStatusInternal<AuthDetailsEx>>> LogInEx(OAuthDetails oauthDetails, string clientVersion);

        /// <summary>
        /// User data goes in as a string-keyed map whose values may be any object.
        /// </summary>
        Task SetUserDataEx(AuthDetails auth, IDictionary<string, object> userData);
    }
}
