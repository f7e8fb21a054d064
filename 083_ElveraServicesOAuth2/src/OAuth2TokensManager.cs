/*
 * Keeps one optional OAuth2 token set in memory, with a single-slot semaphore so setting, clearing
 * and refreshing never overlap. GetTokens first refreshes expired tokens through the authorization
 * service and stores the converted result. If that refresh reports an error status, a
 * forced-logout metric is recorded and TokensInvalidated is raised after the semaphore is
 * released.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Logging;
using Elvera.Desktop.BusinessMetric.Abstractions;
using Elvera.Services.OAuth2.Interfaces;
using Elvera.Services.OAuth2.Models;
using LanguageExt;

namespace Elvera.Services.OAuth2
{
    public class OAuth2TokensManager : ITokensManager
    {
        private readonly IOAuth2AuthorizationService _authorizationService;
        private readonly IAuthMetricTracker _authMetricTracker;

        /// <summary>
        /// With count 1 and maximum 1 this works as an async mutex around _maybeTokens, which a
        /// lock statement could not do across an await.
        /// </summary>
        private readonly SemaphoreSlim _sync = new SemaphoreSlim(1, 1);
        private readonly ILogger _logger = LoggingManager.GetLogger<OAuth2TokensManager>();
        /// <summary>
        /// Starts empty, so GetTokens returns None until InitializeTokens runs.
        /// </summary>
        private Option<OAuth2Tokens> _maybeTokens = Prelude.None;

        public event Event TokensInvalidated;

        public OAuth2TokensManager(IOAuth2AuthorizationService authorizationService, IAuthMetricTracker authMetricTracker)
        {
            _authorizationService = authorizationService;
            _authMetricTracker = authMetricTracker;
        }

        public async Task<Option<OAuth2Tokens>> GetTokens()
        {
            await RefreshTokens();
            return _maybeTokens;
        }

        public async Task InitializeTokens(OAuth2Tokens initialTokens)
        {
            await _sync.WaitAsync();
            _maybeTokens = initialTokens;
            _sync.Release();
            _logger.Debug("OAuth2 tokens were initialized after exchanging authorization code");
        }

        public async Task RevokeTokens()
        {
            await _sync.WaitAsync();
            _maybeTokens = Prelude.None;
            _sync.Release();
            _logger.Debug("OAuth2 tokens were revoked");
        }

        private async Task RefreshTokens()
        {
            // Stays None unless a refresh call was actually made, so the error check below fires
            // only after a real refresh attempt.
            Option<AuthorizationResult> maybeAuthorizationResult = Prelude.None;
            await _sync.WaitAsync();
            try
            {
                if (_maybeTokens.IsSome)
                {
                    var tokens = _maybeTokens.Head();
                    // Compares against local clock time, and a token expiring exactly now counts
                    // as expired.
                    if (tokens.ExpirationTime <= DateTime.Now)
                    {
                        var authorizationResult = await _authorizationService.RefreshToken(tokens.RefreshToken, CancellationToken.None);
                        _maybeTokens = OAuth2Tokens.FromAuthorizationResult(authorizationResult);
                        maybeAuthorizationResult = authorizationResult;
                    }
                }
            }
            finally
            {
                // Released in finally so an exception from RefreshToken does not leave the
                // semaphore held; that exception then propagates out of GetTokens.
                _sync.Release();
            }

            // Handlers run after the semaphore is released, so a handler that calls back into this
            // manager does not deadlock.
            if (maybeAuthorizationResult.Map(r => r.Status == AuthorizationStatus.Error).IfNone(false))
            {
                _authMetricTracker.OAuth2ForcedLogOut();
                _logger.Info("OAuth2 forced log out because expired tokens couldn't be refreshed");
                TokensInvalidated?.Invoke();
            }
        }
    }
}
