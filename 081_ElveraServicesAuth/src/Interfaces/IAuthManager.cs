using System.Threading.Tasks;
using Elvera.Common.Batteries.Events;
using Elvera.Desktop.BusinessMetric.Abstractions;
using Elvera.Services.Auth.Data;
using Elvera.Utils;
using LanguageExt;

namespace Elvera.Services.Auth.Interfaces
{
    /// <summary>
    /// The app's sign-in: the current identity, its changes, and the user's sign-in and sign-up.
    /// </summary>
    public interface IAuthManager
    {
        event Event<AuthResult, AuthIntent> IdentityChanged;

        ListenerCollection<IAuthListener> Listeners { get; }

        IAuthController AuthController { get; }

        AuthStatus AuthStatus { get; }

        string AuthStatusReason { get; }

        AuthorizationType AuthorizationType { get; }

        UserInfo UserInfo { get; }

        Option<InstitutionInfo> InstitutionInfo { get; }

        ManagedModeOrganizationInfo ManagedModeOrganizationInfo { get; }

        Task LogInAsync(UiArea uiArea = default, bool askUpgrade = false, bool triggerGoggleFlow = false, string secretRandomCookieQueryParam = "");

        Task LogInAsync(UiArea uiArea, bool askUpgrade, string secretRandomCookieQueryParam);

        Task SignUpAsync(UiArea uiArea);

        Task SaveCustomFieldToUserData(string field, string value);
    }
}
