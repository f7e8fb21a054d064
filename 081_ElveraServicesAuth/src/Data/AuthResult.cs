using Elvera.Desktop.BusinessMetric.Abstractions;
using LanguageExt;

namespace Elvera.Services.Auth.Data
{
    /// <summary>
    /// Outcome of a sign-in, refresh or sign-out: the session's status and who the user is.
    /// </summary>
    public class AuthResult
    {
        public AuthResult(
            AuthStatus authStatus,
            UserInfo userInfo,
            Option<InstitutionInfo> institutionInfo,
            ManagedModeOrganizationInfo managedModeOrganizationInfo,
            AuthorizationType authorizationType,
            string authStatusReason)
        {
            AuthStatus = authStatus;
            UserInfo = userInfo;
            InstitutionInfo = institutionInfo;
            ManagedModeOrganizationInfo = managedModeOrganizationInfo;
            AuthorizationType = authorizationType;
            AuthStatusReason = authStatusReason;
        }

        public AuthStatus AuthStatus { get; }
        public UserInfo UserInfo { get; }
        public Option<InstitutionInfo> InstitutionInfo { get; }
        public ManagedModeOrganizationInfo ManagedModeOrganizationInfo { get; }
        public AuthorizationType AuthorizationType { get; }
        public string AuthStatusReason { get; }
    }
}
