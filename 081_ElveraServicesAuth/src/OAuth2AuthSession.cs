using System;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Common.Abstractions;
using Elvera.Common.Parallel.Tasks;
using Elvera.Desktop.BusinessMetric.Abstractions;
using Elvera.Services.Auth.Data;
using Elvera.Services.Auth.Interfaces;
using Elvera.Services.Common.Interfaces;
using Elvera.Services.OAuth2.Interfaces;
using Elvera.Services.OAuth2.Models;
using Elvera.Tracking;
using LanguageExt;
using static LanguageExt.Prelude;
using InstitutionInfo = Elvera.Services.Auth.Data.InstitutionInfo;

namespace Elvera.Services.Auth
{
    /// <summary>
    /// The OAuth2 session: OAuth2 tokens got in exchange for the auth service's session tokens,
    /// kept in the token manager (which renews them) and in the settings between runs, and the user
    /// that the userinfo endpoint describes. Without tokens it asks for a sign-in; when a renewal is
    /// refused the user is logged out of it (ForcedLogin).
    /// </summary>
    public class OAuth2AuthSession : AuthorizationHandlerBase, IAuthSession
    {
        private const string _statusReason = "OAuth2";

        private readonly IAuthSettingsProvider _settingsProvider;
        private readonly ITokensManager _tokensManager;
        private readonly IOAuth2AuthorizationService _authorizationService;
        private readonly IDateTimeProvider _dateTimeProvider;
        private readonly SemaphoreSlim _loadSync = new SemaphoreSlim(1, 1);

        private bool _storedTokensLoaded;
        private Option<DateTime> _tokenDegradationTimestamp = None;

        public OAuth2AuthSession(
            IAuthMetricTracker authMetricTracker,
            IAuthSettingsProvider settingsProvider,
            ITaskRunner taskRunner,
            IInfoStorage infoStorage,
            ITokensManager tokensManager,
            IOAuth2AuthorizationService authorizationService,
            IDateTimeProvider dateTimeProvider)
            : base(authMetricTracker, settingsProvider, taskRunner, infoStorage)
        {
            _settingsProvider = settingsProvider;
            _tokensManager = tokensManager;
            _authorizationService = authorizationService;
            _dateTimeProvider = dateTimeProvider;
            AuthStatus = AuthStatus.SignInRequired;
            _tokensManager.TokensInvalidated += OnTokensInvalidated;
        }

        public bool HasAuthTokens => _settingsProvider.OAuth2Tokens != null;

        public AuthStatus AuthStatus { get; private set; }

        public string AuthStatusReason { get; private set; }

        public bool IsAuthErrorStatus =>
            AuthStatus == AuthStatus.AuthStatusError
            || AuthStatus == AuthStatus.Failure
            || AuthStatus == AuthStatus.ForceUpdateRequired;

        public UserInfo UserInfo { get; private set; }

        public Option<InstitutionInfo> InstitutionInfo { get; private set; }

        public ManagedModeOrganizationInfo ManagedModeOrganizationInfo => null;

        public bool IsBramemexTokenMigrated => _settingsProvider.IsBramemexTokenMigrated;

        /// <summary>
        /// Set once the session has been started or refreshed.
        /// </summary>
        public bool IsInitialAuthorizationDone { get; private set; }

        public async Task<AuthResult> StartAuthAsync(AuthIntent authIntent, bool raiseIdentityChanged, bool updateExperimentSettings)
        {
            var tokens = await GetTokens();
            if (tokens.IsSome)
            {
                await UpdateUserData(tokens.Head().AccessToken);
            }
            else if (AuthStatus != AuthStatus.ForcedLogin)
            {
                AuthStatus = AuthStatus.SignInRequired;
            }

            IsInitialAuthorizationDone = true;
            var authResult = CreateAuthResult();
            if (updateExperimentSettings)
            {
                await UpdateFeatureSettings(authResult);
            }

            if (raiseIdentityChanged)
            {
                RaiseIdentityChanged(authResult, authIntent);
            }

            return authResult;
        }

        public async Task<(Either<Option<AuthTokens>, Option<OAuth2Tokens>>, AuthResult)> RefreshAuth(bool raiseIdentityChanged, bool updateExperiments = true)
        {
            var authResult = await StartAuthAsync(AuthIntent.TokenRefresh, raiseIdentityChanged, updateExperiments);
            return (await GetCurrentTokensIfValid(), authResult);
        }

        /// <summary>
        /// The tokens (renewed when expired), unless there are none or they are degraded.
        /// </summary>
        public async Task<Option<OAuth2Tokens>> GetCurrentTokensIfValid()
        {
            if (_tokenDegradationTimestamp.IsSome)
            {
                return None;
            }

            return await GetTokens();
        }

        /// <summary>
        /// When the tokens were marked degraded. Without tokens the session cannot serve at all: it
        /// counts as degraded since ever, so the next refresh tries the exchange again at once.
        /// </summary>
        public Task<Option<DateTime>> GetTokenDegradationTimestamp()
        {
            return Task.FromResult(HasAuthTokens ? _tokenDegradationTimestamp : Some(DateTime.MinValue));
        }

        public Task SetTokenDegradation()
        {
            _tokenDegradationTimestamp = _dateTimeProvider.UtcNow;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Exchanges the auth service's session token for OAuth2 tokens; on success they are kept,
        /// the degradation is cleared and the user is read.
        /// </summary>
        public async Task<AuthorizationResult> ExchangeBramemexToTokens(string authToken, string tdiToken, bool isInitialBramemexExchange)
        {
            var result = await _authorizationService.ExchangeBramemexToken(authToken, tdiToken, CancellationToken.None);
            Logger.Debug($"{nameof(OAuth2AuthSession)}.{nameof(ExchangeBramemexToTokens)}(initial = {isInitialBramemexExchange}): {result.Status} {result.StatusCode}");
            var tokens = OAuth2Tokens.FromAuthorizationResult(result);
            if (tokens.IsSome)
            {
                var oAuth2Tokens = tokens.Head();
                await _loadSync.WaitAsync();
                try
                {
                    _storedTokensLoaded = true;
                    await _tokensManager.InitializeTokens(oAuth2Tokens);
                    _settingsProvider.OAuth2Tokens = oAuth2Tokens;
                }
                finally
                {
                    _loadSync.Release();
                }

                _tokenDegradationTimestamp = None;
                await UpdateUserData(oAuth2Tokens.AccessToken);
            }

            return result;
        }

        /// <summary>
        /// Drops the tokens and leaves an anonymous user; nothing is asked of the service, so the
        /// switch itself succeeds.
        /// </summary>
        public async Task<AuthorizationResult> SwitchToAnonymous()
        {
            await CleanupTokens();
            SetAnonymous(AuthStatus.Anonymous);
            return new AuthorizationResult(AuthorizationStatus.Success, 200);
        }

        public async Task CleanupTokens()
        {
            await _tokensManager.RevokeTokens();
            _settingsProvider.OAuth2Tokens = null;
            _storedTokensLoaded = true;
            _tokenDegradationTimestamp = None;
        }

        /// <summary>
        /// Leaves the signed-out user that the fallback session's sign-out made.
        /// </summary>
        public Task FallbackLogout(bool raiseIdentityChanged)
        {
            SetAnonymous(AuthStatus.Anonymous);
            if (raiseIdentityChanged)
            {
                RaiseIdentityChanged(CreateAuthResult(), AuthIntent.LogOut);
            }

            return Task.CompletedTask;
        }

        public async Task SaveCustomFieldToUserData(string field, string value)
        {
            var tokens = await GetCurrentTokensIfValid();
            if (tokens.IsSome)
            {
                await _authorizationService.SaveUserData(tokens.Head().AccessToken, field, value, CancellationToken.None);
            }
        }

        public void UpdatePremiumStatus(bool isPremium)
        {
            var userInfo = UserInfo;
            userInfo.UpdateProStatus(isPremium);
            UserInfo = userInfo;
        }

        public IHttpRequestAuthorizer CreateHttpRequestAuthorizer(bool raiseIdentityChanged)
        {
            return new OAuth2HttpRequestAuthorizer(this);
        }

        /// <summary>
        /// The tokens from the token manager, which first takes the ones stored in the settings;
        /// renewed tokens are stored back.
        /// </summary>
        private async Task<Option<OAuth2Tokens>> GetTokens()
        {
            await _loadSync.WaitAsync();
            try
            {
                if (!_storedTokensLoaded)
                {
                    _storedTokensLoaded = true;
                    var storedTokens = _settingsProvider.OAuth2Tokens;
                    if (storedTokens != null)
                    {
                        await _tokensManager.InitializeTokens(storedTokens);
                    }
                }
            }
            finally
            {
                _loadSync.Release();
            }

            var tokens = await _tokensManager.GetTokens();
            tokens.Iter(current =>
            {
                if (!ReferenceEquals(current, _settingsProvider.OAuth2Tokens))
                {
                    _settingsProvider.OAuth2Tokens = current;
                }
            });
            return tokens;
        }

        private async Task UpdateUserData(string accessToken)
        {
            var (response, userData, _) = await _authorizationService.GetUserData(accessToken, CancellationToken.None);
            if (userData.IsSome)
            {
                UserInfo = UserInfo.FromOAuth2UserData(userData.Head());
                InstitutionInfo = Data.InstitutionInfo.FromOAuth2UserData(userData.Head());
                AuthStatus = UserInfo.IsAnonymous ? AuthStatus.Anonymous : AuthStatus.Auth;
                AuthStatusReason = _statusReason;
            }
            else if (response.StatusCode == 401)
            {
                // The access token was refused: the tokens are of no more use.
                await CleanupTokens();
                SetAnonymous(AuthStatus.ForcedLogin);
            }
            else
            {
                AuthStatus = AuthStatus.AuthStatusError;
                AuthStatusReason = $"{_statusReason} userinfo {response.StatusCode}";
            }
        }

        private void OnTokensInvalidated()
        {
            _settingsProvider.OAuth2Tokens = null;
            SetAnonymous(AuthStatus.ForcedLogin);
        }

        private void SetAnonymous(AuthStatus authStatus)
        {
            AuthStatus = authStatus;
            AuthStatusReason = _statusReason;
            UserInfo = default;
            InstitutionInfo = None;
        }

        private AuthResult CreateAuthResult() =>
            new AuthResult(AuthStatus, UserInfo, InstitutionInfo, ManagedModeOrganizationInfo, AuthorizationType.OAuth2Migrated, AuthStatusReason);
    }
}
