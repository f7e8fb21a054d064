using System.Threading.Tasks;
using Elvera.Common.Batteries.Events;
using Elvera.Desktop.BusinessMetric.Abstractions;
using Elvera.Services.Auth.Data;
using Elvera.Services.Auth.Interfaces;
using Elvera.Utils;
using LanguageExt;

namespace Elvera.Services.Auth
{
    /// <summary>
    /// The app's sign-in over its session: the identity the session holds, the user's sign-in and
    /// sign-up through the browser, and the listeners told of each.
    /// </summary>
    public class AuthManager : IAuthManager
    {
        private AuthorizationType _authorizationType;

        public AuthManager(IAuthController authController)
        {
            AuthController = authController;
            Listeners = new ListenerCollection<IAuthListener>();
            Session.BeforeIdentityChanged += () => Listeners.ForEach(listener => listener.OnBeforeIdentityChanged());
            Session.IdentityChanged += OnIdentityChanged;
        }

        public event Event<AuthResult, AuthIntent> IdentityChanged;

        public ListenerCollection<IAuthListener> Listeners { get; }

        public IAuthController AuthController { get; }

        public AuthStatus AuthStatus => Session.AuthStatus;

        public string AuthStatusReason => Session.AuthStatusReason;

        public AuthorizationType AuthorizationType => _authorizationType;

        public UserInfo UserInfo => Session.UserInfo;

        public Option<InstitutionInfo> InstitutionInfo => Session.InstitutionInfo;

        public ManagedModeOrganizationInfo ManagedModeOrganizationInfo => Session.ManagedModeOrganizationInfo;

        private IAuthorizationHandler Session => AuthController.AuthSession;

        /// <summary>
        /// Opens the stored session, or an anonymous one when none is stored.
        /// </summary>
        public async Task<AuthResult> StartAsync()
        {
            var result = await Session.StartAuthAsync(AuthIntent.Init, true, true);
            _authorizationType = result.AuthorizationType;
            return result;
        }

        public Task LogInAsync(UiArea uiArea = default, bool askUpgrade = false, bool triggerGoggleFlow = false,
            string secretRandomCookieQueryParam = "")
        {
            Listeners.ForEach(listener => listener.OnLogIn(uiArea));
            return Session.AuthorizeAsync(AuthIntent.SignIn, uiArea, Option<string>.None, askUpgrade, triggerGoggleFlow,
                secretRandomCookieQueryParam);
        }

        public Task LogInAsync(UiArea uiArea, bool askUpgrade, string secretRandomCookieQueryParam) =>
            LogInAsync(uiArea, askUpgrade, false, secretRandomCookieQueryParam);

        public Task SignUpAsync(UiArea uiArea)
        {
            Listeners.ForEach(listener => listener.OnSignUp(uiArea));
            return Session.AuthorizeAsync(AuthIntent.SignUp, uiArea, Option<string>.None);
        }

        public Task SaveCustomFieldToUserData(string field, string value) => Session.SaveCustomFieldToUserData(field, value);

        private void OnIdentityChanged(AuthResult result, AuthIntent intent)
        {
            _authorizationType = result.AuthorizationType;
            if (intent == AuthIntent.LogOut)
            {
                Listeners.ForEach(listener => listener.OnLogOut());
            }

            Listeners.ForEach(listener => listener.OnIdentityChanged(result, intent));
            IdentityChanged?.Invoke(result, intent);
        }
    }
}
