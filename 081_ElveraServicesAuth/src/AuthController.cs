using System.Threading.Tasks;
using Elvera.Services.Auth.Data;
using Elvera.Services.Auth.Interfaces;
using Elvera.Utils;
using LanguageExt;

namespace Elvera.Services.Auth
{
    /// <summary>
    /// The app's session and its browser sign-in and sign-up.
    /// </summary>
    public class AuthController : IAuthController
    {
        public AuthController(IAuthorizationHandler authSession)
        {
            AuthSession = authSession;
        }

        public IAuthorizationHandler AuthSession { get; }

        public Task SignInAsync() => AuthSession.AuthorizeAsync(AuthIntent.SignIn, UiArea.Hub, Option<string>.None);

        public Task SignUpAsync() => AuthSession.AuthorizeAsync(AuthIntent.SignUp, UiArea.Hub, Option<string>.None);
    }
}
