using System.Threading.Tasks;
using Elvera.Common.Batteries.Events;
using Elvera.Services.Auth.Data;
using Elvera.Services.Common.Interfaces;
using Elvera.Services.OAuth2.Data;
using Elvera.Services.OAuth2.Models;
using Elvera.Utils;
using LanguageExt;

namespace Elvera.Services.Auth.Interfaces
{
    /// <summary>
    /// A sign-in session the app drives: start, refresh, browser sign-in, sign-out, and the request
    /// authorizer that puts the session's tokens on requests.
    /// </summary>
    public interface IAuthorizationHandler : IAuthSession
    {
        event Event<AuthResult, AuthIntent> IdentityChanged;

        event Event BeforeIdentityChanged;

        bool HasAuthTokens { get; }

        Task<AuthResult> StartAuthAsync(AuthIntent authIntent, bool raiseIdentityChanged, bool updateExperimentSettings);

        Task LogOutAsync(bool raiseIdentityChanged, bool updateExperimentSettings);

        /// <summary>
        /// The current tokens: the auth service's own (Left) or OAuth2 ones (Right).
        /// </summary>
        Task<(Either<Option<AuthTokens>, Option<OAuth2Tokens>>, AuthResult)> RefreshAuth(bool raiseIdentityChanged, bool updateExperiment = true);

        Task<AuthAction> AuthorizeAsync(
            AuthIntent authIntent,
            UiArea uiArea,
            Option<string> signupTargetPage,
            bool askUpgrade = false,
            bool triggerGoggleFlow = false,
            string secretRandomCookieQueryParam = "");

        IHttpRequestAuthorizer CreateHttpRequestAuthorizer(bool raiseIdentityChanged);

        Task SaveCustomFieldToUserData(string field, string value);
    }
}
