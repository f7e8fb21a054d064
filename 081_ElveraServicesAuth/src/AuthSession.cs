/*
 * Runs a user's authentication session. It logs in either with cached credentials or with an
 * authorization code that a browser sign-in sends back, stores the returned tokens through the
 * token manager, and exposes the resulting status, user, institution and managed-mode data.
 * StartAuthAsync and StartOAuthAsync both call the auth client and hand its response to
 * UpdateFromAuthResponse, the one place that sets AuthStatus and the user data. AuthorizeAsync
 * opens the URL built by GetAuthUrl, then waits on a pipe server created with the PKCE code
 * challenge. RefreshAuth logs in again only when no credentials are stored or the refresh interval
 * has passed, and concurrent callers share one in-flight task.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Elvera.Auth;
using Elvera.Auth.Interfaces;
using Elvera.Common.Abstractions;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Parallel.Tasks;
using Elvera.Desktop.BusinessMetric.Abstractions;
using Elvera.Services.Auth.Data;
using Elvera.Services.Auth.Interfaces;
using Elvera.Services.Auth.Tools;
using Elvera.Services.Common.Interfaces;
using Elvera.Services.OAuth2.Data;
using Elvera.Services.OAuth2.Models;
using Elvera.Tracking;
using Elvera.Utils;
using Elvera.Utils.Pipes;
using LanguageExt;
using Newtonsoft.Json.Linq;
using static LanguageExt.Prelude;
using InstitutionInfo = Elvera.Services.Auth.Data.InstitutionInfo;

namespace Elvera.Services.Auth
{
    public class AuthSession : AuthorizationHandlerBase, IAuthSession, IUserInfoProvider
    {
        private readonly AuthClient _authClient;
        private readonly IAuthSettingsProvider _settingsProvider;
        private readonly HttpClient _httpClient;
        private readonly IAuthHistoryTracker _authHistoryTracker;
        private readonly IBramemexTokenManager _bramemexTokenManager;
        private readonly IDateTimeProvider _dateTimeProvider;
        private readonly INamedPipeServerStreamFactory _pipeServerStreamFactory;

        /// <summary>
        /// Pipe server of the browser authorization in progress. It is kept in a field so that a
        /// later AuthorizeAsync call can dispose it through CancelPendingAuthorization.
        /// </summary>
        private CancellablePipeServer _oauthServer;
        /// <summary>
        /// Set after each refresh in RefreshAuth. When true, AuthTokenRefreshIntervalSpan shrinks
        /// from 24 hours to 1 hour so a failed refresh is retried sooner.
        /// </summary>
        private bool _isLastAuthRefreshFailed;
        /// <summary>
        /// Shared by RefreshAuth so that overlapping refreshes await one StartAuthAsync call
        /// instead of each sending its own login request.
        /// </summary>
        private Task _startSessionAsyncTask;
        /// <summary>
        /// Local time of the last StartAuthAsync that did not end in an error status.
        /// IsTimeToRefreshAuthToken compares it against DateTime.Now.
        /// </summary>
        private DateTime _lastSuccessfulAuthTimestamp;

        /// <summary>
        /// Builds its own AuthClient from the settings, HTTP client builder and identity metric
        /// tracker. A null dateTimeProvider is replaced with a new DateTimeProvider, so
        /// _dateTimeProvider is never null.
        /// </summary>
        public AuthSession(
            IAuthSettingsProvider settingsProvider,
            IAuthHttpClientBuilder httpClientBuilder,
            HttpClient httpClient,
            IAuthMetricTracker metricTracker,
            ICommonIdentityMetricTracker commonIdentityMetricTracker,
            IAuthHistoryTracker authHistoryTracker,
            ITaskRunner taskRunner,
            IInfoStorage infoStorage,
            IBramemexTokenManager bramemexTokenManager,
            IDateTimeProvider dateTimeProvider,
            INamedPipeServerStreamFactory pipeServerStreamFactory)
            : base(
                metricTracker,
                settingsProvider,
                taskRunner,
                infoStorage)
        {
            _authClient = new AuthClient(settingsProvider, httpClientBuilder, commonIdentityMetricTracker);
            _settingsProvider = settingsProvider;
            _httpClient = httpClient;
            _authHistoryTracker = authHistoryTracker;
            _bramemexTokenManager = bramemexTokenManager;
            _dateTimeProvider = dateTimeProvider ?? new DateTimeProvider();
            _pipeServerStreamFactory = pipeServerStreamFactory;
        }

        /// <summary>
        /// Seeds the refresh timestamp and the starting status, for example from a previously saved
        /// session, on top of the main constructor.
        /// </summary>
        public AuthSession(
            IAuthSettingsProvider settingsProvider,
            IAuthHttpClientBuilder httpClientBuilder,
            HttpClient httpClient,
            IAuthMetricTracker metricTracker,
            ICommonIdentityMetricTracker commonIdentityMetricTracker,
            IAuthHistoryTracker authHistoryTracker,
            ITaskRunner taskRunner,
            DateTime successfulAuthTimeStamp,
            AuthTokens authTokens,
            IInfoStorage infoStorage,
            IBramemexTokenManager bramemexTokenManager,
            INamedPipeServerStreamFactory pipeServerStreamFactory,
            AuthStatus authStatus = AuthStatus.Anonymous,
            IDateTimeProvider dateTimeProvider = null)
            : this(
                settingsProvider,
                httpClientBuilder,
                httpClient,
                metricTracker,
                commonIdentityMetricTracker,
                authHistoryTracker,
                taskRunner,
                infoStorage,
                bramemexTokenManager,
                dateTimeProvider,
                pipeServerStreamFactory)
        {
            _lastSuccessfulAuthTimestamp = successfulAuthTimeStamp;
            AuthStatus = authStatus;
        }

        /// <summary>
        /// Raised only by AuthorizeAsync after a code from the browser was exchanged, and awaited
        /// before identity-change listeners run.
        /// </summary>
        public event AsyncEvent<AuthIntent> FallbackAuthorized;

        public bool HasAuthTokens => _bramemexTokenManager.HasTokens;

        public AuthStatus AuthStatus { get; private set; }

        public string AuthStatusReason { get; private set; }

        /// <summary>
        /// True for three statuses: AuthStatusError, Failure and ForceUpdateRequired.
        /// StartAuthAsync uses it to decide whether to move the last-success timestamp.
        /// </summary>
        public bool IsAuthErrorStatus =>
            AuthStatus == AuthStatus.AuthStatusError
            || AuthStatus == AuthStatus.Failure
            || AuthStatus == AuthStatus.ForceUpdateRequired;

        public UserInfo UserInfo { get; private set; }

        public Option<InstitutionInfo> InstitutionInfo { get; private set; }

        public ManagedModeOrganizationInfo ManagedModeOrganizationInfo { get; private set; }

        /// <summary>
        /// Returns the same fixed tuple on every read: status code -1, -1, 0.0, an empty string and
        /// false.
        /// </summary>
        public (ResponseContent, int, double, string, bool) AuthLastResponseData => (
            new ResponseContent { StatusCode = -1 },
            -1,
            0.0,
            string.Empty,
            false
        );

        /// <summary>
        /// Read by GetContainerId each time a sign-in or sign-up URL is built. With the default
        /// delegate no container id is added.
        /// </summary>
        public Func<bool> ShouldAddContainerIdToLoginRequest { get; set; } = () => false;

        /// <summary>
        /// Example: if the last refresh failed and 61 minutes have passed since the last success, a
        /// refresh is due; after a successful refresh the same 61 minutes are not enough.
        /// </summary>
        private TimeSpan AuthTokenRefreshIntervalSpan => _isLastAuthRefreshFailed
            ? TimeSpan.FromHours(1)
            : TimeSpan.FromHours(24);

        public void PropagateIsInternalErrorLoggingEnabled(Func<bool> isInternalErrorLoggingEnabled)
        {
            // The delegate is stored in the client, not evaluated here, so the client reads its
            // current value whenever it logs.
            _authClient.IsLogInternalErrorEnabled = isInternalErrorLoggingEnabled;
        }

        /// <summary>
        /// Does nothing when the token manager has no credentials; otherwise the first stored
        /// credentials are sent along with the field and value.
        /// </summary>
        public async Task SaveCustomFieldToUserData(string field, string value)
        {
            var credentials = await _bramemexTokenManager.GetUserAccountCredentials();
            if (credentials.IsSome)
            {
                Logger.Debug("AuthSession.SaveCustomFieldToUserData: Starting saving custom fields process.");
                await _authClient.SaveCustomFieldToUserData(credentials.Head(), field, value);
            }
        }

        public async Task<AuthResult> StartAuthAsync(AuthIntent authIntent, bool raiseIdentityChanged, bool updateExperimentSettings = true)
        {
            // Four characters of a new GUID tag every log line of this call, so lines from
            // overlapping calls can be told apart.
            var logId = Guid.NewGuid().ToString().Substring(0, 4);
            Logger.Debug($"{nameof(OAuth2AuthSession)}.{nameof(StartAuthAsync)}[{logId}]({nameof(authIntent)} = {authIntent})");
            // When nothing is cached, the login request is made with anonymous credentials, so
            // this path always sends a login.
            var cachedUserCredentials = (await _bramemexTokenManager.GetUserAccountCredentials()).IfNone(UserAccountCredentials.ForAnonymous());
            var response = await _authClient.AuthLoginAsync(cachedUserCredentials);
            await UpdateFromAuthResponse(response);
            LogAuthResult($"{nameof(AuthSession)}.{nameof(StartAuthAsync)}[{logId}]", AuthStatus, UserInfo);
            // The extra request is only sent when a non-empty auth token was cached, because
            // SendBlockedCountryMessage puts that token in a header.
            if (response.AuthStatus == AuthStatus.StandWithUkraine && !string.IsNullOrEmpty(cachedUserCredentials?.AuthToken))
            {
                await SendBlockedCountryMessage(cachedUserCredentials);
            }

            if (!IsAuthErrorStatus)
            {
                _lastSuccessfulAuthTimestamp = DateTime.Now;
            }

            // Feature settings are updated before identity-change listeners are raised, so
            // listeners run after that update.
            var authResult = new AuthResult(AuthStatus, UserInfo, InstitutionInfo, ManagedModeOrganizationInfo, authorizationType: AuthorizationType.Online, AuthStatusReason);
            if (updateExperimentSettings)
            {
                await UpdateFeatureSettings(authResult);
            }

            if (raiseIdentityChanged)
            {
                Logger.Debug($"{nameof(OAuth2AuthSession)}.{nameof(StartAuthAsync)}[{logId}]: RaiseIdentityChanged Start");
                RaiseIdentityChanged(authResult, authIntent);
                Logger.Debug($"{nameof(OAuth2AuthSession)}.{nameof(StartAuthAsync)}[{logId}]: RaiseIdentityChanged End");
            }

            return authResult;
        }

        public async Task LogOutAsync(bool raiseIdentityChanged, bool updateExperimentSettings = true)
        {
            // The tracker is told the logout is expected before any tokens are removed.
            _authHistoryTracker.ExpectedLogOutOccurred();

            // Tokens are removed locally first; the removed credentials, or anonymous ones if none
            // existed, are still sent to the server logout.
            var oldTokens = (await _bramemexTokenManager.RemoveTokens()).IfNone(UserAccountCredentials.ForAnonymous());

            await _authClient.LogOutAsync(oldTokens);

            _settingsProvider.LastSignOutTimestamp = _dateTimeProvider.UtcNow;
            // Because the tokens were just removed, this login normally finds no cached
            // credentials and falls back to anonymous ones.
            await StartAuthAsync(AuthIntent.LogOut, raiseIdentityChanged, updateExperimentSettings);
        }

        /// <summary>
        /// Only SignIn and SignUp produce a URL; any other intent is logged and returns null.
        /// </summary>
        public async Task<string> GetAuthUrl(
            AuthIntent authIntent,
            UiArea uiArea,
            string codeChallenge,
            bool askUpgrade,
            string secretRandomCookieQueryParam,
            Option<string> signupTargetPage,
            bool triggerGoggleFlow = false)
        {
            switch (authIntent)
            {
                case AuthIntent.SignIn:
                    return await GetSignInUrl(codeChallenge, askUpgrade, authIntent, uiArea, secretRandomCookieQueryParam, triggerGoggleFlow);
                case AuthIntent.SignUp:
                    string targetPageQueryParam = string.Empty;
                    // Iter runs only when the option has a value, so for example Some("pricing")
                    // gives "targetPage=pricing" while None leaves the parameter empty.
                    signupTargetPage.Iter(value =>
                    {
                        targetPageQueryParam = "targetPage=" + value;
                    });
                    var containerId = GetContainerId();
                    // Unlike the sign-in path, the sign-up URL does not receive
                    // secretRandomCookieQueryParam.
                    return AuthHelper.CreateUri(_settingsProvider.SignUpUrl, codeChallenge, _settingsProvider.ClientId, askUpgrade, authIntent, uiArea, containerId, triggerGoggleFlow, targetPageQueryParam);
                default:
                    Logger.Warn($"{authIntent} is not a valid authIntent in this context.");
                    return null;
            }
        }

        public IHttpRequestAuthorizer CreateHttpRequestAuthorizer(bool raiseIdentityChanged)
        {
            return new BramemexHttpRequestAuthorizer(this);
        }

        /// <summary>
        /// The returned Either is always on its AuthTokens side, converted from the Option built
        /// below; the OAuth2Tokens side is never produced here.
        /// </summary>
        public async Task<(Either<Option<AuthTokens>, Option<OAuth2Tokens>>, AuthResult)> RefreshAuth(bool raiseIdentityChanged, bool updateExperiments = true)
        {
            Logger.Debug($"{nameof(AuthSession)}.{nameof(RefreshAuth)}. Starting auth refresh. Last refresh was at {_lastSuccessfulAuthTimestamp}");

            var credentials = await _bramemexTokenManager.GetUserAccountCredentials();

            // With no stored credentials a login runs regardless of the timestamp; otherwise it
            // runs only when IsTimeToRefreshAuthToken says the interval has passed.
            if (credentials.IsNone || IsTimeToRefreshAuthToken())
            {
                // A running task is reused, so a caller that arrives mid-refresh awaits it, and
                // its own raiseIdentityChanged and updateExperiments values are not applied.
                if (_startSessionAsyncTask == null || _startSessionAsyncTask.IsCompleted)
                {
                    Logger.Debug($"{nameof(AuthSession)}.{nameof(RefreshAuth)}. Creating new refresh auth task.");
                    _startSessionAsyncTask = StartAuthAsync(AuthIntent.Init, raiseIdentityChanged, updateExperiments);
                }

                await _startSessionAsyncTask;
                // Only a Failure status shortens the next interval; other error statuses leave the
                // 24-hour interval in place.
                _isLastAuthRefreshFailed = AuthStatus == AuthStatus.Failure;
                // Credentials are read again because StartAuthAsync may have stored new tokens.
                credentials = await _bramemexTokenManager.GetUserAccountCredentials();
            }

            // IsAnonymous comes from the session's UserInfo, not from the stored tokens.
            var authTokens = credentials.Map(tokens =>
                new AuthTokens(
                    tokens.AuthToken,
                    tokens.CsrfToken,
                    tokens.TdiToken,
                    UserInfo.IsAnonymous,
                    string.Empty));

            return (authTokens, new AuthResult(AuthStatus, UserInfo, InstitutionInfo, ManagedModeOrganizationInfo, authorizationType: AuthorizationType.Online, AuthStatusReason));
        }

        public async Task<OAuth2.Data.AuthAction> AuthorizeAsync(
            AuthIntent authIntent,
            UiArea uiArea,
            Option<string> signupTargetPage,
            bool askUpgrade = false,
            bool triggerGoggleFlow = false,
            string secretRandomCookieQueryParam = "")
        {
            // Disposes the pipe server of an earlier AuthorizeAsync call that is still waiting,
            // before a new one is created.
            CancelPendingAuthorization();
            Logger.Debug($"{nameof(AuthSession)}.{nameof(AuthorizeAsync)}({nameof(authIntent)} = {authIntent}): start");

            using (var oauth = new OAuth())
            {
                // The challenge goes into the URL and into the pipe server; the verifier stays in
                // memory and is sent only later, with the returned code, in OAuthDetails.
                var codeVerifier = oauth.GenerateRandomCodeVerifier();
                var codeChallenge = oauth.CalculateCodeChallenge(codeVerifier);

                var authUrl = await GetAuthUrl(authIntent, uiArea, codeChallenge, askUpgrade, secretRandomCookieQueryParam, signupTargetPage, triggerGoggleFlow);

                new WebHelper().OpenUrlInBrowser(authUrl);

                // The server is assigned to the field so that CancelPendingAuthorization can reach
                // it; the using block disposes it when this method ends.
                using (_oauthServer = new CancellablePipeServer(codeChallenge, _pipeServerStreamFactory))
                {
                    var result = await _oauthServer.WaitForMessage();
                    Logger.Debug($"{nameof(AuthSession)}.{nameof(AuthorizeAsync)}: Bramemex pipe server returned a result: {result.HasValue}");

                    // Without a message no login, metrics or identity events happen, but an action
                    // is still returned below.
                    if (result.HasValue)
                    {
                        // Listeners are told the identity is about to change before the code
                        // exchange starts.
                        RaiseBeforeIdentityChanged();
                        // A null Tdi setting is sent as an empty string.
                        var oauthDetails = new OAuthDetails(result.Value.Code, codeVerifier, _settingsProvider.Tdi ?? string.Empty);
                        var authResult = await StartOAuthAsync(authIntent, oauthDetails);

                        LogAuthResult($"{nameof(AuthSession)}.{nameof(AuthorizeAsync)}", AuthStatus, UserInfo);

                        ReportAuthMetrics(authResult);
                        await UpdateFeatureSettings(authResult);
                        // With no subscribers the null-conditional yields null and a completed
                        // task is awaited instead.
                        await (FallbackAuthorized?.Invoke(authIntent) ?? Task.CompletedTask);

                        Logger.Debug($"{nameof(AuthSession)}.{nameof(AuthorizeAsync)}: RaiseIdentityChanged Start");
                        RaiseIdentityChanged(authResult, authIntent);
                        Logger.Debug($"{nameof(AuthSession)}.{nameof(AuthorizeAsync)}: RaiseIdentityChanged End");

                        ReportAuthorizationCompleted(authResult, authIntent, upgradeAfterAuth: false);
                    }

                    var defaultValue = authIntent == AuthIntent.SignUp ? OAuth2.Data.AuthAction.SignUp : OAuth2.Data.AuthAction.SignIn;
                    var authAction = result.HasValue ? result.Value.AuthAction : string.Empty;
                    // The action text is parsed ignoring case, so "signup" gives SignUp. An empty
                    // or unknown text falls back to SignUp for a sign-up intent and to SignIn
                    // otherwise.
                    return Enum.TryParse<OAuth2.Data.AuthAction>(authAction, ignoreCase: true, out var parsedAction) ? parsedAction : defaultValue;
                }
            }
        }

        public Task<Option<UserAccountCredentials>> GetTokens() => _bramemexTokenManager.GetUserAccountCredentials();

        /// <summary>
        /// The value is copied, updated and assigned back, which keeps the change whether UserInfo
        /// is a class or a struct.
        /// </summary>
        public void UpdatePremiumStatus(bool isPro)
        {
            var userInfo = UserInfo;
            userInfo.UpdateProStatus(isPro);
            UserInfo = userInfo;
        }

        /// <summary>
        /// Any exception from the code exchange is logged and answered with a cached-credentials
        /// login through StartAuthAsync. That login does not raise identity changes but does update
        /// feature settings.
        /// </summary>
        private async Task<AuthResult> StartOAuthAsync(AuthIntent authIntent, OAuthDetails oauthDetails)
        {
            try
            {
                var response = await _authClient.AuthLoginAsync(oauthDetails);
                await UpdateFromAuthResponse(response);

                return new AuthResult(AuthStatus, UserInfo, InstitutionInfo, ManagedModeOrganizationInfo, authorizationType: AuthorizationType.Online, AuthStatusReason);
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, $"{nameof(AuthSession)}. Failed to log in user");
                return await StartAuthAsync(authIntent, false);
            }
        }

        private void CancelPendingAuthorization()
        {
            _oauthServer?.Dispose();
        }

        /// <summary>
        /// Example: with the last success at 08:00 and no failed refresh, a refresh becomes due
        /// only once more than 24 hours have passed, so at exactly 08:00 the next day it is not yet
        /// due.
        /// </summary>
        private bool IsTimeToRefreshAuthToken()
        {
            var currentDate = DateTime.Now;
            var timePassedSinceLastTokenUpdate = currentDate - _lastSuccessfulAuthTimestamp;
            var isTimeToRefresh = timePassedSinceLastTokenUpdate > AuthTokenRefreshIntervalSpan;

            return isTimeToRefresh;
        }

        /// <summary>
        /// Sends a GET to BlockedBaseUrl carrying the cached tokens, user name and client settings
        /// as headers; the response is not examined.
        /// </summary>
        private async Task SendBlockedCountryMessage(UserAccountCredentials cachedUserCredentials)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, _settingsProvider.BlockedBaseUrl);
            request.Headers.Add("bramemex", cachedUserCredentials.AuthToken);
            request.Headers.Add("csrf", cachedUserCredentials.CsrfToken);
            request.Headers.Add("tdi", cachedUserCredentials.TdiToken);
            request.Headers.Add("authPolicy", cachedUserCredentials.AuthPolicy);
            request.Headers.Add("userName", cachedUserCredentials.Username);
            request.Headers.Add("clientId", _settingsProvider.ClientId);
            request.Headers.Add("containerId", _settingsProvider.ContainerId);
            request.Headers.Add("clientVersion", _settingsProvider.ClientVersion.ToString());
            await _httpClient.SendAsync(request);
        }

        /// <summary>
        /// Status and reason are overwritten by every response, including Failure. On Failure,
        /// tokens and user, institution and organization data keep their previous values.
        /// </summary>
        private async Task UpdateFromAuthResponse(AuthResponse response)
        {
            AuthStatus = response.AuthStatus;
            AuthStatusReason = response.StatusReason;

            if (response.AuthStatus != AuthStatus.Failure)
            {
                // Tokens are stored only when the response carries them. The user info is still
                // replaced either way. An anonymous user has no e-mail: its tokens are kept under the
                // session's own (empty) user name.
                if (response.AuthTokens != null)
                {
                    await _bramemexTokenManager.StoreCredentials(
                        new BramemexTokens(
                            response.AuthTokens.AuthToken,
                            response.AuthTokens.CsrfToken,
                            response.AuthTokens.TdiToken,
                            response.AuthTokens.IsAnonymous),
                        response.UserInfo.UserInfo.Email ?? response.UserInfo.UserCredentials.Username);
                }

                UserInfo = response.UserInfo.UserInfo;
                InstitutionInfo = response.InstitutionInfo;
                ManagedModeOrganizationInfo = response.ManagedModeOrganizationInfo;
            }
        }

        /// <summary>
        /// Uses the enterprise flow only when an enrollment token is configured and the auth client
        /// returns an SSO URL; otherwise the plain sign-in URL is built.
        /// </summary>
        private async Task<string> GetSignInUrl(
            string codeChallenge,
            bool askUpgrade,
            AuthIntent authIntent,
            UiArea uiArea,
            string secretRandomCookieQueryParam,
            bool triggerGoggleFlow = false)
        {
            var enterpriseDomainUrl = _settingsProvider.ElveraEnrollmentToken != null
                ? await _authClient.GetSsoUrl()
                : null;
            var containerId = GetContainerId();

            if (enterpriseDomainUrl == null)
            {
                return AuthHelper.CreateUri(_settingsProvider.SignInUrl, codeChallenge, _settingsProvider.ClientId, askUpgrade, authIntent, uiArea, containerId, triggerGoggleFlow, secretRandomCookieQueryParam);
            }

            // The plain sign-in URL, marked with is_sso=true, is Base64-encoded from UTF-8 bytes
            // and then escaped, so the whole URL fits into one originalLocation query value on the
            // SSO URL.
            var urlEncodedOriginalLocation = Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes(
                AuthHelper.CreateUri(_settingsProvider.SignInUrl, codeChallenge, _settingsProvider.ClientId, askUpgrade, authIntent, uiArea, containerId, triggerGoggleFlow, "is_sso=true"))));
            return AuthHelper.CreateUri(enterpriseDomainUrl, codeChallenge, _settingsProvider.ClientId, askUpgrade, authIntent, uiArea, containerId, triggerGoggleFlow, "originalLocation=" + urlEncodedOriginalLocation, secretRandomCookieQueryParam);
        }

        /// <summary>
        /// Returns a container id only when the delegate allows it and the setting is non-null;
        /// otherwise None, and no id is added to the URL.
        /// </summary>
        private Option<string> GetContainerId()
        {
            if (!ShouldAddContainerIdToLoginRequest() || _settingsProvider.ContainerId == null)
            {
                return None;
            }

            return Some(_settingsProvider.ContainerId);
        }
    }
}
