/*
 * Holds the immutable outcome of one login attempt: a status, optional tokens, the user aggregate
 * with its institution info, managed-mode organization info and a reason text.
 */
using Elvera.Services.Auth.Data;
using LanguageExt;

namespace Elvera.Services.Auth
{
    internal class AuthResponse
    {
        /// <summary>
        /// Only the status is required. Status-only responses keep the "Bramemex" reason unless
        /// another is given.
        /// </summary>
        public AuthResponse(
            AuthStatus authStatus,
            AuthTokens? authTokens = null,
            UserAggregate userInfo = default,
            ManagedModeOrganizationInfo? managedModeOrganizationInfo = null,
            string? statusReason = "Bramemex")
        {
            AuthStatus = authStatus;
            AuthTokens = authTokens;
            UserInfo = userInfo;
            // Institution info is copied from the user aggregate rather than passed in separately,
            // so both properties always agree.
            InstitutionInfo = userInfo.InstitutionInfo;
            ManagedModeOrganizationInfo = managedModeOrganizationInfo;
            StatusReason = statusReason;
        }

        public AuthStatus AuthStatus { get; }
        public string? StatusReason { get; }

        public AuthTokens? AuthTokens { get; }

        public UserAggregate UserInfo { get; }

        public Option<InstitutionInfo> InstitutionInfo { get; }

        public ManagedModeOrganizationInfo? ManagedModeOrganizationInfo { get; }
    }
}
