/*
 * Wraps an auth API client to log users in and out, read an SSO address and save a custom
 * user-data field, turning the API's nested result unions into a flat AuthResponse. The
 * constructor builds one HTTP client from the settings provider and keeps a single API client
 * object under two interfaces. Both login overloads pass their raw result through
 * ParseLogInResult, which uses FormatAuthResult for a logged-in result and returns status-only
 * responses for errors. Each login overload then may report a metric. The instance passes itself
 * to the HTTP client builder as an IAuthClientLogSource.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Policy;
using System.Threading.Tasks;
using Elvera.Auth.AuthApi;
using Elvera.Auth.Data;
using Elvera.Auth.Interfaces;
using Elvera.Batteries;
using Elvera.Desktop.BusinessMetric.Abstractions;
using Elvera.Http;
using Elvera.Services.Auth.Data;
using Elvera.Services.Auth.Interfaces;
using LanguageExt;
using Microsoft.FSharp.Core;
using NLog;
using AuthStatus = Elvera.Services.Auth.Data.AuthStatus;
using ManagedModeOrganizationInfo = Elvera.Services.Auth.Data.ManagedModeOrganizationInfo;
using AuthDetailsEx = Elvera.Auth.Interfaces.AuthDetailsEx;
using AuthApiClient = Elvera.Auth.AuthApi.AuthClient;

namespace Elvera.Services.Auth
{
    /// <summary>
    /// AuthClient. Performs login / logout.
    /// </summary>
    public class AuthClient : IAuthClientLogSource
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

        private readonly IAuthSettingsProvider _authSettingsProvider;

        private readonly ICommonIdentityMetricTracker _commonIdentityMetricTracker;

        private readonly IAuthApiClient _authClient;

        private readonly IAuthApiClientEx _authClientEx;

        /// <summary>
        /// Defaults to a delegate returning false; the public setter lets callers replace it.
        /// </summary>
        public Func<Boolean> IsLogInternalErrorEnabled { get; set; } = () => false;

        public AuthClient(
            IAuthSettingsProvider authSettingsProvider,
            IAuthHttpClientBuilder httpClientBuilder,
            ICommonIdentityMetricTracker commonIdentityMetricTracker)
        {
            _authSettingsProvider = authSettingsProvider;
            _commonIdentityMetricTracker = commonIdentityMetricTracker;

            // The user agent is ClientId and ClientVersion joined by a slash, so id "desk" with
            // version 1.2 gives "desk/1.2". A null enrollment token becomes FSharpOption None
            // rather than Some(null).
            var apiHttpClient = ApiHttpClient.WithHeaders(
                clientType: authSettingsProvider.ClientId,
                userAgent: $"{authSettingsProvider.ClientId}/{authSettingsProvider.ClientVersion}",
                origin: authSettingsProvider.Origin,
                appVersion: authSettingsProvider.ClientVersion.ToString(),
                enrollmentToken: authSettingsProvider.ElveraEnrollmentToken != null
                    ? FSharpOption<string>.Some(authSettingsProvider.ElveraEnrollmentToken)
                    : FSharpOption<string>.None);
            
            // ClientId is passed for both of the last two config arguments, and the HTTP client is
            // created with this instance as its log source.
            var client = new AuthApiClient(
                AuthApiConfig.CreateFromBaseUrl(
                    authSettingsProvider.AuthBaseUrl,
                    authSettingsProvider.Origin,
                    authSettingsProvider.ClientId,
                    authSettingsProvider.ClientId),
                httpClientBuilder.CreateClient(apiHttpClient, this),
                authSettingsProvider.ContainerId);
            
            // The same object is kept under both interfaces, so the basic SSO call and the Ex
            // calls share one HTTP client and one configuration.
            _authClient = client;
            _authClientEx = client;
        }

        internal async Task<AuthResponse> AuthLoginAsync(OAuthDetails oauthDetails)
        {
            _logger.Debug("AuthClient. Starting log-in for OAuth flow.");

            // The OAuth details go to LogInEx with the client version text, and the union result
            // is flattened before any status check.
            var logInResult = ParseLogInResult(await _authClientEx.LogInEx(oauthDetails, _authSettingsProvider.ClientVersion.ToString()));

            // Any status other than Failure or AuthStatusError counts as success, so
            // ForceUpdateRequired and StandWithUkraine are both reported as successful code
            // exchanges.
            var isReuseCodeSuccess = logInResult.AuthStatus != AuthStatus.Failure && 
                                     logInResult.AuthStatus != AuthStatus.AuthStatusError;

            // The HTTP status is reported as 0 here, and the reason is the status name, for
            // example "AuthLoggedIn".
            _commonIdentityMetricTracker.CodeExchange(
                isSuccessful: isReuseCodeSuccess,
                lastHttpStatus: 0,
                reason: logInResult.AuthStatus.ToString(),
                endpointVersion: default);

            return logInResult;
        }

        internal async Task<AuthResponse> AuthLoginAsync(UserAccountCredentials userAccountCredentials)
        {
            _logger.Debug("AuthClient. Starting log-in flow for user account credentials.");

            // The credentials are converted to anonymous auth details, so the API may return
            // either a user session or an anonymous one.
            var anonymousAuthDetails = UserAccountCredentials.ToAnonymousAuthDetails(userAccountCredentials);

            var logInResult = ParseLogInResult(await _authClientEx.GetUserOrAnonymousEx(anonymousAuthDetails));

            // The renewal metric is sent only for a non-anonymous result with a non-empty auth
            // token. Anonymous, error and failure results report nothing.
            if (logInResult.AuthTokens != null && 
                !logInResult.AuthTokens.IsAnonymous &&
                !string.IsNullOrEmpty(logInResult.AuthTokens.AuthToken))
            {
                const HttpStatusCode statusOk = HttpStatusCode.OK;

                // 200 is a fixed value here, not a status read from the response.
                _commonIdentityMetricTracker.BramemexRenewal((Int32)statusOk);
            }

            return logInResult;
        }

        internal async Task LogOutAsync(UserAccountCredentials? creds)
        {
            _logger.Debug("AuthClient. Starting log-out.");
            // With null credentials, all three tokens are passed as null.
            await _authClientEx.LogOutEx(creds?.AuthToken, creds?.CsrfToken, creds?.TdiToken);
        }

        /// <summary>
        /// Returns null when the SSO info or its SsoUrl is missing. Otherwise it returns the URL as
        /// text.
        /// </summary>
        internal async Task<string?> GetSsoUrl() =>
            (await _authClient.FlatGetSsoInfo(_authSettingsProvider.Tdi))?.Value.SsoUrl?.Value.ToString();

        internal async Task SaveCustomFieldToUserData(UserAccountCredentials creds, string field, string value)
        {
            _logger.Debug("AuthClient. Starting saving custom field in the user data.");
            var auth = UserAccountCredentials.ToAuthDetails(creds);
            // The user data sent holds only this one field and value pair.
            var userData = new Dictionary<string, object> { { field, value } };

            await _authClientEx.SetUserDataEx(auth, userData);
        }

        private static AuthResponse FormatAuthResult(AuthDetailsEx authDetailsEx)
        {
            // Missing managed-mode info counts as compliant.
            var isCompliant = authDetailsEx.AuthUserData.ManagedModeInfo?.Value.Compliant ?? true;
            // TryGetSome with a null fallback turns each missing optional into null. The
            // null-conditional chain then stops at the first absent level.
            var institutionInfo = authDetailsEx.AuthUserData.InstitutionInfo.TryGetSome(() => null);
            var voxInfo = institutionInfo?.VoxInfo.TryGetSome(() => null);
            var organizationType = institutionInfo?.OrganizationType.TryGetSome(() => null);
            var companyName = voxInfo?.CompanyName.TryGetSome(() => null);
            var onboardingType = institutionInfo?.OnboardingType.TryGetSome(() => null);
            Option<string> logo = voxInfo?.LogoUrl.TryGetSome(() => null);

            // Institution info is built only when a company name exists, so institution data
            // without a vox company name yields None. maxUsers is always None.
            Option<Services.Auth.Data.InstitutionInfo> authInstitutionInfo =
                companyName == null
                    ? Prelude.None
                    : Prelude.Some(new Services.Auth.Data.InstitutionInfo(
                        id: institutionInfo.Id,
                        companyName: companyName,
                        institutionType: organizationType, // type it means organization type
                        logoUrl: logo.Map(x => new Url(x)),
                        onboardingType: onboardingType,
                        styleGuideEnabled: voxInfo.StyleGuideEnabled,
                        maxUsers: Prelude.None));
            
            // Non-compliance takes precedence over the anonymous flag. Non-compliant gives
            // AuthNotCompliant, compliant and anonymous gives AuthLoggedOut, and compliant and
            // named gives AuthLoggedIn.
            return new AuthResponse(
                authStatus: isCompliant
                    ? authDetailsEx.AuthUserData.Anonymous
                        ? AuthStatus.AuthLoggedOut
                        : AuthStatus.AuthLoggedIn
                    : AuthStatus.AuthNotCompliant,
                authTokens: new AuthTokens(
                    authToken: authDetailsEx.AuthDetails.AuthToken,
                    csrfToken: authDetailsEx.AuthDetails.CsrfToken?.Value,
                    tdiToken: authDetailsEx.AuthDetails.TDIToken?.Value,
                    isAnonymous: authDetailsEx.AuthUserData.Anonymous,
                    elveraAuthPolicy: authDetailsEx.AuthDetails.ElveraAuthPolicy?.Value),
                userInfo: new UserAggregate(
                    UserAccountCredentials.FromAuthDetails(authDetailsEx.AuthDetails),
                    UserInfo.FromAuthDetailsEx(authDetailsEx),
                    authInstitutionInfo),
                managedModeOrganizationInfo: ManagedModeOrganizationInfo.FromAuthEdc(authDetailsEx.AuthUserData.ManagedModeInfo),
                statusReason: "Bramemex");
        }

        /// <summary>
        /// Maps Success with AuthLoggedIn to a full response, and Success with AuthStatusError to a
        /// status-only response. Any other Success item becomes AuthStatusError with its type name
        /// as the reason. Failure becomes a Failure response after logging its item.
        /// </summary>
        private static AuthResponse ParseLogInResult(AuthResult<AuthStatusInternal<AuthDetailsEx>> logInResult)
        {
            switch (logInResult)
            {
                case AuthResult<AuthStatusInternal<AuthDetailsEx>>.Success { IsSuccess: true } authResult:
                    switch (authResult.Item)
                    {
                        case AuthStatusInternal<AuthDetailsEx>.AuthLoggedIn { IsAuthLoggedIn: true } authLoggedIn:
                            _logger.Debug("AuthClient.ParseLogInResult: Auth success");

                            return FormatAuthResult(authLoggedIn.Item);
                        case AuthStatusInternal<AuthDetailsEx>.AuthStatusError authStatusError:
                            // The checks run in this order, so the first matching flag decides the
                            // status: StandWithUkraine, then ForceUpdateRequired, then
                            // AuthStatusError.
                            if (authStatusError.Item.IsAuthStandWithUkraine)
                                return new AuthResponse(
                                    AuthStatus.StandWithUkraine);
                            
                            if (authStatusError.Item.IsAuthClientPolicyViolation)
                            {
                                _logger.Debug("AuthClient.ParseLogInResult: Auth service requires to update this version.");
                                
                                return new AuthResponse(
                                    AuthStatus.ForceUpdateRequired);
                            }

                            if (authStatusError.IsAuthStatusError)
                            {
                                _logger.Debug("AuthClient.ParseLogInResult: Auth login error");

                                // The reason is the error item's text, unlike the generic case
                                // below, which uses a type name.
                                return new AuthResponse(
                                    AuthStatus.AuthStatusError,
                                    statusReason: authStatusError.Item?.ToString());
                            }

                            // Reached only when none of the three checks matched, and falls
                            // through to the generic error response.
                            break;
                    }

                    // Also covers a logged-in item whose IsAuthLoggedIn flag is false, so it is
                    // reported as an error rather than formatted.
                    _logger.Debug("AuthClient.ParseLogInResult: Auth login error");

                    return new AuthResponse(
                        AuthStatus.AuthStatusError,
                        statusReason: authResult.Item?.GetType().ToString());
                case AuthResult<AuthStatusInternal<AuthDetailsEx>>.Failure { IsFailure: true } failureResult:
                    // The failure item is logged, and the response keeps the default "Bramemex"
                    // reason.
                    _logger.Debug(failureResult.Item, "AuthClient.ParseLogInResult: Unknown auth login failure");

                    return new AuthResponse(AuthStatus.Failure);
            }

            // Reached only when the result matches neither the Success pattern nor the Failure
            // pattern.
            throw new Exception("Unknown auth login failure");
        }
    }
}
