/*
 * Combines an OAuth2 session and a Bramemex session behind one authorization handler, and points
 * the private AuthSession property at whichever one currently backs status and user data.
 * StartAuthAsync and RefreshAuthInternal run one shared routine under a single-slot semaphore.
 * When the OAuth2 degradation timestamp is absent or older than 30 minutes, they try to exchange
 * stored Bramemex credentials for OAuth2 tokens. If no degradation remains afterwards, OAuth2 is
 * selected; otherwise Bramemex is selected and its result is returned. ExchangeBramemexToOAuth2
 * sets the degradation timestamp when the exchange still ends in 400, 401 or 5xx, and that
 * timestamp steers the next calls.
 */
using Elvera.Common.Abstractions;
using Elvera.Common.Batteries;
using Elvera.Common.Parallel.Tasks;
using Elvera.Desktop.BusinessMetric.Abstractions;
using Elvera.Http;
using Elvera.Services.Auth.Data;
using Elvera.Services.Auth.Interfaces;
using Elvera.Services.Common.Interfaces;
using Elvera.Services.OAuth2.Configuration;
using Elvera.Services.OAuth2.Data;
using Elvera.Services.OAuth2.Interfaces;
using Elvera.Services.OAuth2.Models;
using Elvera.Services.OAuth2.Parsers;
using Elvera.Tracking;
using Elvera.Utils;
using LanguageExt;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using InstitutionInfo = Elvera.Services.Auth.Data.InstitutionInfo;

namespace Elvera.Services.Auth
{
    /// <summary>
    /// Wraps an OAuth2 session and a Bramemex session and exposes whichever one is currently usable.
    /// OAuth2 is preferred; Bramemex serves as the fallback while OAuth2 tokens are degraded.
    /// </summary>
    public class OAuth2FallbackSession : AuthorizationHandlerBase, IAuthorizationHandler
    {
        /// <summary>
        /// The two inner sessions are held both as concrete fields and, one at a time, through the
        /// AuthSession property; these fields are used when a specific session must be addressed
        /// regardless of which one is active.
        /// </summary>
        private readonly AuthSession _bramemexSession;
        private readonly IAuthSettingsProvider _settingsProvider;
        private readonly OAuth2AuthSession _oAuth2Session;
        private readonly IInfoStorage _infoStorage;
        private readonly IOAuth2AuthorizationService _oAuth2AuthorizationService;
        /// <summary>
        /// Source of the stored Bramemex credentials that are exchanged for OAuth2 tokens; it is
        /// also where refreshed credentials are written back or removed after a failed exchange.
        /// </summary>
        private readonly IBramemexTokenManager _bramemexTokenManager;
        /// <summary>
        /// Clock used for the 30-minute degradation window, so tests can supply a fixed time.
        /// </summary>
        private readonly IDateTimeProvider _dateTimeProvider;
        /// <summary>
        /// Single-slot lock taken by StartAuthAsync, RefreshAuthInternal and LogOutAsync;
        /// SemaphoreSlim is not reentrant, so code holding it must not await another method that
        /// waits on it.
        /// </summary>
        private readonly SemaphoreSlim _sync = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Log StackTrace if exception occurred while making request to the Identity server
        /// Default is false
        /// </summary>
        public Func<bool> LoggingStackTraceEnabled { get; set; } = () => false;

        /// <summary>
        /// Force Bramemex refresh each time RefreshAuthInternal is called
        /// Default is false
        /// </summary>
        public Func<bool> BramemexForceRefreshEnabled { get; set; } = () => false;


        /// <summary>
        /// Starts with OAuth2 as the active session and subscribes to the Bramemex session's
        /// FallbackAuthorized event; the infoStorage is passed to the base class and also kept for
        /// this class's own reports.
        /// </summary>
        public OAuth2FallbackSession(
            IAuthMetricTracker authMetricTracker,
            IAuthSettingsProvider settingsProvider,
            OAuth2AuthSession oAuth2Session,
            AuthSession authSession,
            ITaskRunner taskRunner,
            IInfoStorage infoStorage,
            IOAuth2AuthorizationService oAuth2AuthorizationService,
            IBramemexTokenManager bramemexTokenManager,
            IDateTimeProvider dateTimeProvider
        ) : base(
            authMetricTracker,
            settingsProvider,
            taskRunner,
            infoStorage)
        {
            _settingsProvider = settingsProvider;
            _oAuth2Session = oAuth2Session;
            _bramemexSession = authSession;
            _oAuth2AuthorizationService = oAuth2AuthorizationService;
            _bramemexTokenManager = bramemexTokenManager;
            _dateTimeProvider = dateTimeProvider;
            _infoStorage = infoStorage;

            // Holds until the first StartAuthAsync or RefreshAuthInternal call selects a session,
            // so the pass-through properties read OAuth2 state before that.
            AuthSession = oAuth2Session;

            // Tokens that a browser sign-in brought are exchanged for OAuth2 ones before the
            // sign-in's identity change is raised. It is raised even when the cookie session was
            // already the one in use, whose status the sign-in changed in place.
            authSession.FallbackAuthorized += async authIntent =>
            {
                // newBramemexObtained is true here, which reaches the exchange as
                // isInitialBramemexExchange; raiseIdentityChanged is false because the next line
                // raises the event unconditionally.
                var (_, result) = await RefreshAuthInternal(authIntent, false, true);
                PropagateIdentityChanged(result, authIntent);
            };
        }

        /// <summary>
        /// Either session's tokens are enough, because requests can fall back to Bramemex.
        /// </summary>
        public bool HasAuthTokens => _oAuth2Session.HasAuthTokens || _bramemexSession.HasAuthTokens;

        /// <summary>
        /// This and the following pass-through properties read from whichever session
        /// StartAuthAsync or RefreshAuthInternal last selected.
        /// </summary>
        public AuthStatus AuthStatus => AuthSession.AuthStatus;

        /// <summary>
        /// True only when both sessions report an error status, since either one alone can still
        /// serve requests.
        /// </summary>
        public bool IsAuthErrorStatus => _oAuth2Session.IsAuthErrorStatus && _bramemexSession.IsAuthErrorStatus;

        public UserInfo UserInfo => AuthSession.UserInfo;

        public string AuthStatusReason => AuthSession.AuthStatusReason;

        public Option<InstitutionInfo> InstitutionInfo => AuthSession.InstitutionInfo;

        public ManagedModeOrganizationInfo ManagedModeOrganizationInfo => AuthSession.ManagedModeOrganizationInfo;

        /// <summary>
        /// Returns fixed values (status code -1, -1, 0, empty string, false) and never reads either
        /// inner session.
        /// </summary>
        public (ResponseContent, int, double, string, bool) AuthLastResponseData => (new ResponseContent { StatusCode = -1 }, -1, 0d, string.Empty, false);

        /// <summary>
        /// Switched only inside the locked sections of StartAuthAsync and RefreshAuthInternal.
        /// </summary>
        private IAuthSession AuthSession { get; set; }

        /// <summary>
        /// Inner sessions are started with identity events and experiment updates off, so this
        /// method alone raises them once for the combined result.
        /// </summary>
        public async Task<AuthResult> StartAuthAsync(AuthIntent authIntent, bool raiseIdentityChanged, bool updateExperimentSettings)
        {
            AuthResult result = default;
            await _sync.WaitAsync();
            try
            {
                // True when no degradation timestamp exists or it is older than 30 minutes; for
                // example degraded 10 minutes ago gives false and goes straight to Bramemex, while
                // 45 minutes ago gives true.
                bool sessionIsExpired = await _oAuth2Session.GetTokenDegradationTimestamp()
                    .Map(tokenDegradationTimestamp => _dateTimeProvider.UtcNow - tokenDegradationTimestamp > TimeSpan.FromMinutes(30))
                    .IfNone(true);

                // Stays true unless the OAuth2 path below ends with no degradation timestamp.
                bool useBramemexFallback = true;
                if (sessionIsExpired)
                {
                    // Only when Bramemex tokens were already migrated is the OAuth2 session
                    // started first.
                    if (_oAuth2Session.IsBramemexTokenMigrated)
                    { // Google Login / FlySpeck fix
                        await _oAuth2Session.StartAuthAsync(authIntent, false, false);
                    }
                    // Uses the default isInitialBramemexExchange of false.
                    await ExchangeBramemexToOauth2IfNeeded();

                    // If the migration was a success we shouldn't use the fallback
                    if ((await _oAuth2Session.GetTokenDegradationTimestamp()).IsNone)
                    {
                        // Built from the OAuth2 session's state after the exchange attempt, tagged
                        // as OAuth2Migrated.
                        result = new AuthResult(_oAuth2Session.AuthStatus, _oAuth2Session.UserInfo, _oAuth2Session.InstitutionInfo, _oAuth2Session.ManagedModeOrganizationInfo, AuthorizationType.OAuth2Migrated, _oAuth2Session.AuthStatusReason);
                        useBramemexFallback = false;
                    }
                }

                if (useBramemexFallback)
                {
                    // Bramemex is also used when the degradation window is still open, without any
                    // exchange attempt.
                    result = await _bramemexSession.StartAuthAsync(authIntent, false, false);
                    _infoStorage.Report<OAuth2FallbackSession>($"StartAuthAsync-BramemexFallback executed. OAuth2.IsMigrated={_oAuth2Session.IsBramemexTokenMigrated}");
                    AuthMetricTracker.OAuth2BramemexFallback(result.AuthStatus == AuthStatus.Auth);
                    // From here the pass-through properties report Bramemex state until a later
                    // call selects OAuth2 again.
                    AuthSession = _bramemexSession;
                }
                else
                {
                    AuthSession = _oAuth2Session;
                }

                // Raised with whichever result was chosen, unconditionally, unlike
                // RefreshAuthInternal, which first compares status and user type.
                if (raiseIdentityChanged)
                {
                    PropagateIdentityChanged(result, authIntent);
                }
            }
            finally
            {
                _sync.Release();
            }

            // After the lock, since the update's own requests refresh the sessions.
            if (updateExperimentSettings)
            {
                await UpdateFeatureSettings(result);
            }

            return result;
        }

        /// <summary>
        /// Runs under the lock so a logout cannot interleave with a start or refresh that is
        /// switching sessions.
        /// </summary>
        public async Task LogOutAsync(bool raiseIdentityChanged, bool updateExperimentSettings)
        {
            await _sync.WaitAsync();
            try
            {
                // Bramemex is logged out with identity events suppressed; only the final OAuth2
                // fallback logout may raise them.
                await _bramemexSession.LogOutAsync(false, false);
                // Stored OAuth2 tokens are cleaned up before the fallback logout runs.
                await _oAuth2Session.CleanupTokens();
                await _oAuth2Session.FallbackLogout(raiseIdentityChanged);
            }
            finally
            {
                _sync.Release();
            }
        }

        /// <summary>
        /// Writes to both sessions, Bramemex first, without taking the lock; if the first call
        /// throws, the second is not made.
        /// </summary>
        public async Task SaveCustomFieldToUserData(string field, string value)
        {
            await _bramemexSession.SaveCustomFieldToUserData(field, value);
            await _oAuth2Session.SaveCustomFieldToUserData(field, value);
        }

        /// <summary>
        /// Only the currently selected session receives the premium status; the other is left
        /// unchanged.
        /// </summary>
        public void UpdatePremiumStatus(bool isPremium)
        {
            AuthSession.UpdatePremiumStatus(isPremium);
        }

        /// <summary>
        /// Both inner authorizers are created with false whatever raiseIdentityChanged is, and the
        /// combined authorizer is given this session along with both of them.
        /// </summary>
        public IHttpRequestAuthorizer CreateHttpRequestAuthorizer(bool raiseIdentityChanged)
        {
            var oAuth2HttpRequestAuthorizer = _oAuth2Session.CreateHttpRequestAuthorizer(false);
            var authHttpRequestAuthorizer = _bramemexSession.CreateHttpRequestAuthorizer(false);
            return new OAuth2FallbackRequestAuthorizer(this, authHttpRequestAuthorizer, oAuth2HttpRequestAuthorizer);
        }

        /// <summary>
        /// The first tuple item holds Bramemex tokens on the left or OAuth2 tokens on the right,
        /// depending on which path produced the result.
        /// </summary>
        public async Task<(Either<Option<AuthTokens>, Option<OAuth2Tokens>>, AuthResult)> RefreshAuthInternal(AuthIntent authIntent, bool raiseIdentityChanged, bool newBramemexObtained = false)
        {
            (Either<Option<AuthTokens>, Option<OAuth2Tokens>>, AuthResult) result = default;
            await _sync.WaitAsync();
            // Status and user type are captured after acquiring the lock and before any session
            // switch, so the check at the end compares against the state this call started from.
            var previousAuthStatus = AuthStatus;
            var previousUserType = UserInfo.ConvertUserTypeToString();
            try
            {
                // Same 30-minute window as StartAuthAsync.
                bool sessionIsExpired = await _oAuth2Session.GetTokenDegradationTimestamp()
                    .Map(tokenDegradationTimestamp => _dateTimeProvider.UtcNow - tokenDegradationTimestamp > TimeSpan.FromMinutes(30))
                    .IfNone(true);

                bool useBramemexFallback = true;
                if (sessionIsExpired)
                {
                    if (_oAuth2Session.IsBramemexTokenMigrated)
                    { // Google Login / FlySpeck fix
                        // Refreshes rather than starts the OAuth2 session, with events and
                        // experiment updates off.
                        await _oAuth2Session.RefreshAuth(false, false);
                    }
                    // newBramemexObtained is forwarded as isInitialBramemexExchange; true
                    // suppresses the fallback metric inside the exchange.
                    await ExchangeBramemexToOauth2IfNeeded(newBramemexObtained);

                    // If the migration / oauth2 token refresh was a success we shouldn't use the fallback
                    if ((await _oAuth2Session.GetTokenDegradationTimestamp()).IsNone)
                    {
                        // May be None even though degradation was cleared; it is returned as is.
                        var oAuth2Tokens = await _oAuth2Session.GetCurrentTokensIfValid();
                        result = (oAuth2Tokens, new AuthResult(_oAuth2Session.AuthStatus, _oAuth2Session.UserInfo, _oAuth2Session.InstitutionInfo, _oAuth2Session.ManagedModeOrganizationInfo, AuthorizationType.OAuth2Migrated, _oAuth2Session.AuthStatusReason));
                        useBramemexFallback = false;
                    }
                }
                (Either<Option<AuthTokens>, Option<OAuth2Tokens>>, AuthResult) bramemexResult = default;
                // When forced refresh is on, Bramemex is refreshed even if OAuth2 succeeded, so its
                // session stays warm. Its result is only returned when the fallback is used.
                if (BramemexForceRefreshEnabled() || useBramemexFallback)
                {
                    bramemexResult = await _bramemexSession.RefreshAuth(false, false);
                }

                if (useBramemexFallback)
                {
                    result = bramemexResult;
                    _infoStorage.Report<OAuth2FallbackSession>($"RefreshAuthInternal-BramemexFallback executed. OAuth2.IsMigrated={_oAuth2Session.IsBramemexTokenMigrated}");
                    AuthMetricTracker.OAuth2BramemexFallback(result.Item2.AuthStatus == AuthStatus.Auth);
                    AuthSession = _bramemexSession;
                }
                else
                {
                    AuthSession = _oAuth2Session;
                }

                // Raised only if status or user type changed; for example Auth before and Auth
                // after with the same user type raises nothing.
                if (raiseIdentityChanged && (previousAuthStatus != result.Item2.AuthStatus || previousUserType != UserInfo.ConvertUserTypeToString()))
                {
                    PropagateIdentityChanged(result.Item2, authIntent);
                }
            }
            finally
            {
                _sync.Release();
            }

            return result;
        }

        /// <summary>
        /// updateExperiment is accepted but not used in this method.
        /// </summary>
        public async Task<(Either<Option<AuthTokens>, Option<OAuth2Tokens>>, AuthResult)> RefreshAuth(bool raiseIdentityChanged, bool updateExperiment = true)
        {
            // Diagnostic only; it does not change the outcome of the refresh.
            await LogIfNoPersistedTokens(nameof(RefreshAuth));
            (Either<Option<AuthTokens>, Option<OAuth2Tokens>>, AuthResult) result;
            // Fast path: OAuth2 tokens that are still valid are returned without taking the lock
            // or touching Bramemex. The AuthResult is built from the current AuthSession, which may
            // still be Bramemex.
            var successfulOauth2AuthResult = await _oAuth2Session.GetCurrentTokensIfValid();
            if (successfulOauth2AuthResult.IsNone)
            {
                result = await RefreshAuthInternal(AuthIntent.Init, raiseIdentityChanged, false);
            }
            else
            {
                // This path skips the lock and the status comparison, so no identity event is
                // raised here.
                result = (successfulOauth2AuthResult, new AuthResult(AuthStatus, UserInfo, InstitutionInfo, ManagedModeOrganizationInfo, AuthorizationType.OAuth2Migrated, AuthStatusReason));
            }

            return result;
        }

        /// <summary>
        /// Interactive authorization always goes through the Bramemex session, whichever session is
        /// currently selected.
        /// </summary>
        public async Task<AuthAction> AuthorizeAsync(
            AuthIntent authIntent,
            UiArea uiArea,
            Option<string> signupTargetPage,
            bool askUpgrade = false,
            bool triggerGoggleFlow = false,
            string secretRandomCookieQueryParam = "")
        {
            return await _bramemexSession.AuthorizeAsync(authIntent, uiArea, signupTargetPage, askUpgrade, triggerGoggleFlow, secretRandomCookieQueryParam);
        }

        /// <summary>
        /// Tries the exchange once and, on 400 or 401, checks the Bramemex credentials against user
        /// info before a single retry or a switch to anonymous.
        /// </summary>
        public async Task<Option<AuthorizationStatus>> ExchangeBramemexToOAuth2(UserAccountCredentials userAccountCredentials, bool isInitialBramemexExchange)
        {
            // result is reassigned by the retry or by the anonymous switch below, and whichever
            // value is last set decides the degradation check.
            var result = await _oAuth2Session.ExchangeBramemexToTokens(userAccountCredentials.AuthToken, userAccountCredentials.TdiToken, isInitialBramemexExchange);

            // Group A and B both have issue: token validation failed, /authorize, /varymerge throw 4XX error
            if (result.StatusCode == 400 || result.StatusCode == 401)
            {
                // Wraps the stored credentials so user info is requested with them directly.
                var authenticatedUserData = new BramemexTokens(userAccountCredentials.AuthToken, userAccountCredentials.CsrfToken, userAccountCredentials.TdiToken, userAccountCredentials.IsAnonymous);

                // No user argument and no cancellation are passed; the call is made with the
                // supplied Bramemex credentials.
                var userInfoResult = await _oAuth2AuthorizationService.GetUserData(null, CancellationToken.None, authorizationType: AuthorizationType.OAuth2Migrated, credentials: authenticatedUserData);
                if (userInfoResult.Item1.StatusCode == 200)
                {
                    // We should have access to these creds, while auth session is being made. Also we should be authenticated later, when auth session is being finished : in OAuth2FallbackSession :: ExchangeBramemexToOauth2IfNeeded
                    if (userInfoResult.Item3.IsSome && userInfoResult.Item2.IsSome)
                    {
                        // Both options were checked for Some just above, so Head takes the
                        // contained tokens.
                        var tokens = ListExtensions.Head(userInfoResult.Item3);

                        // The tokens returned by user info replace the stored ones before the
                        // retry uses them.
                        await _bramemexTokenManager.StoreCredentials(tokens, userInfoResult.Item2.Map(userData => userData.Email));

                        // The retry passes false for isInitialBramemexExchange, whatever the first
                        // call used.
                        result = await _oAuth2Session.ExchangeBramemexToTokens(tokens.AuthToken, tokens.TdiToken, false);
                        // Reports the case where non-anonymous credentials came back as anonymous
                        // tokens, and reports again if OAuth2 is still not authenticated after the
                        // retry.
                        if (!authenticatedUserData.IsAnonymous && tokens.IsAnonymous)
                        {
                            _infoStorage.Report<OAuth2FallbackSession>(
                                "after calling /userinfo endpoint with non anonymous bramemex tokens we got back anonymous tokens",
                                new Dictionary<string, object>
                                {
                                    { "AuthSession.AuthStatus", _bramemexSession.AuthStatus },
                                    { "OAuth2Session.AuthStatus", _oAuth2Session.AuthStatus }
                                }
                            );
                            if (_oAuth2Session.AuthStatus != AuthStatus.Auth)
                            {
                                _infoStorage.Report<OAuth2FallbackSession>(
                                    "after calling /userinfo endpoint with non anonymous bramemex tokens and exchanging them to oauth2 tokens; we get anonymous OAuth2 tokens",
                                    new Dictionary<string, object>
                                    {
                                        { "AuthSession.AuthStatus", _bramemexSession.AuthStatus },
                                        { "OAuth2Session.AuthStatus", _oAuth2Session.AuthStatus }
                                    }
                                );
                            }
                        }
                    }
                }
                else if (userInfoResult.Item1.StatusCode == 401 ||
                    userInfoResult.Item2.Map(userData => userData.Id).IfNone(string.Empty).StartsWith("-"))
                {
                    // user is logged out on bramemex
                    _infoStorage.Report<OAuth2FallbackSession>(
                        "Switching to Anonymous on Oauth2 because there was problem with retrieving user data.",
                        new Dictionary<string, object>
                        {
                            { "AuthSession.AuthStatus", _bramemexSession.AuthStatus },
                            { "OAuth2Session.AuthStatus", _oAuth2Session.AuthStatus }
                        }
                    );
                    // Bramemex tokens are removed before switching OAuth2 to anonymous, so a later
                    // exchange does not reuse them.
                    await _bramemexTokenManager.RemoveTokens();

                    // Reached when user info answered 401 or returned an Id beginning with "-"; a
                    // missing user data gives an empty Id, which does not match. The anonymous
                    // switch's result then goes through the degradation check below.
                    result = await _oAuth2Session.SwitchToAnonymous();
                }
            }

            // Any 400, 401 or 5xx left after the recovery attempts above marks the OAuth2 tokens
            // as degraded. StartAuthAsync and RefreshAuthInternal then fall back to Bramemex until
            // the degradation timestamp is cleared.
            if (result.StatusCode == 400 || result.StatusCode == 401 || result.StatusCode >= 500 && result.StatusCode < 600)
            {
                // For example 503 or 401 marks degradation, while 200 or 404 does not; && binds
                // tighter than ||, so the 500–599 range is checked as one condition.
                await _oAuth2Session.SetTokenDegradation();
            }

            // None when the exchange result carries no status.
            return result.Status;
        }

        /// <summary>
        /// Exchanges only when migration is done, OAuth2 needs sign-in, and Bramemex is
        /// authenticated; otherwise it returns None without any request.
        /// </summary>
        private async Task<Option<AuthorizationStatus>> ExchangeBramemexToOauth2IfNeeded(bool isInitialBramemexExchange = false)
        {
            // Stays None when any condition fails or no credentials are stored.
            var autorizationResult = Option<AuthorizationStatus>.None;

            // Skip this phase if we don't have bramemex session first of all
            bool switchToOauth2 = _oAuth2Session.IsBramemexTokenMigrated // We should ONLY do exchange if migration has been completed at this point
                && (_oAuth2Session.AuthStatus == AuthStatus.ForcedLogin || _oAuth2Session.AuthStatus == AuthStatus.SignInRequired)
                && _bramemexSession.AuthStatus == AuthStatus.Auth;

            if (switchToOauth2)
            {
                // Always true at this point, because switchToOauth2 already required
                // IsBramemexTokenMigrated.
                bool useOauth2FallbackSession = _oAuth2Session.IsBramemexTokenMigrated;
                // Credentials come from the token manager, not from the Bramemex session object.
                var userAccountCredentials = await _bramemexTokenManager.GetUserAccountCredentials();
                if (userAccountCredentials.IsSome)
                {
                    // Reports only; the exchange proceeds whether or not the initial OAuth2
                    // authorization happened.
                    if (!_oAuth2Session.IsInitialAuthorizationDone)
                    {
                        _infoStorage.Report<OAuth2FallbackSession>(
                            "We are making the BramemexExchange, while initial authorization of OAuth2 didn't happen yet",
                            new Dictionary<string, object>
                            {
                                { "AuthSession.AuthStatus", _bramemexSession.AuthStatus },
                                { "OAuth2Session.AuthStatus", _oAuth2Session.AuthStatus }
                            }
                        );
                    }

                    // Delegates to the public exchange, which may retry, switch to anonymous, and
                    // set degradation.
                    autorizationResult = await ExchangeBramemexToOAuth2(ListExtensions.Head(userAccountCredentials), isInitialBramemexExchange);

                    // The metric records whether OAuth2 ended authenticated, but only for
                    // exchanges that did not start from a new Bramemex sign-in.
                    if (!isInitialBramemexExchange && useOauth2FallbackSession)
                    {
                        AuthMetricTracker.OAuth2BramemexFallback(_oAuth2Session.AuthStatus == AuthStatus.Auth);
                    }
                }
            }

            return autorizationResult;
        }

        /// <summary>
        /// Reports only when stored credentials exist but all three Bramemex tokens are empty and
        /// both OAuth2 tokens are empty; if no credentials are stored, Iter runs nothing and
        /// nothing is reported.
        /// </summary>
        private async Task LogIfNoPersistedTokens(string caller)
        {
            (await _bramemexTokenManager.GetUserAccountCredentials()).Iter(userAccountCredentials =>
            {
                if (string.IsNullOrEmpty(userAccountCredentials.AuthToken) &&
                    string.IsNullOrEmpty(userAccountCredentials.CsrfToken) &&
                    string.IsNullOrEmpty(userAccountCredentials.TdiToken))
                {
                    // The null-conditional treats missing OAuth2 token settings the same as empty
                    // tokens.
                    if (string.IsNullOrEmpty(_settingsProvider.OAuth2Tokens?.AccessToken))
                    {
                        if (string.IsNullOrEmpty(_settingsProvider.OAuth2Tokens?.RefreshToken))
                        {
                            _infoStorage.Report<OAuth2FallbackSession>(
                                "No tokens are persisted",
                                new Dictionary<string, object>
                                {
                                    { "ContainerId", _settingsProvider.ContainerId },
                                    {"Caller", caller}  // Log to understand the user scenario on unexpected removing tokens
                                });
                        }
                    }
                }
            });
        }
    }
}
