using Elvera.Services.Auth.Data;
using LanguageExt;

namespace Elvera.Services.Auth.Interfaces
{
    /// <summary>
    /// The state of one sign-in session: its status and the user it holds.
    /// </summary>
    public interface IAuthSession
    {
        AuthStatus AuthStatus { get; }

        string AuthStatusReason { get; }

        bool IsAuthErrorStatus { get; }

        UserInfo UserInfo { get; }

        Option<InstitutionInfo> InstitutionInfo { get; }

        ManagedModeOrganizationInfo ManagedModeOrganizationInfo { get; }

        void UpdatePremiumStatus(bool isPremium);
    }
}
