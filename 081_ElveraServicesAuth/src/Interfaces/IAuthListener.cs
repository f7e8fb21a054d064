using Elvera.Services.Auth.Data;
using Elvera.Utils;

namespace Elvera.Services.Auth.Interfaces
{
    /// <summary>
    /// Hears of the sign-in steps the user takes and of identity changes.
    /// </summary>
    public interface IAuthListener
    {
        void OnLogIn(UiArea uiArea);

        void OnSignUp(UiArea uiArea);

        void OnLogOut();

        void OnBeforeIdentityChanged();

        void OnIdentityChanged(AuthResult result, AuthIntent authIntent);

        void OnStartOnboarding();
    }
}
