/*
 * Keeps the current account's credentials cached in memory and mirrored to the settings provider.
 * The constructor loads any stored credentials. Reads, stores and removals each run under one
 * shared semaphore, so they see a consistent cached value. Each store or removal also reports a
 * metric.
 */
using System.Threading;
using System.Threading.Tasks;
using Elvera.Desktop.BusinessMetric.Abstractions;
using Elvera.Services.Auth.Data;
using Elvera.Services.Auth.Interfaces;
using Elvera.Services.OAuth2.Models;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.Services.Auth
{
    public class BramemexTokenManager : IBramemexTokenManager
    {
        public BramemexTokenManager(IAuthSettingsProvider settingsProvider, IAuthMetricTracker authMetricTracker)
        {
            _settingsProvider = settingsProvider;
            _authMetricTracker = authMetricTracker;
            // A null stored value becomes None, so HasTokens stays false until StoreCredentials
            // runs.
            _maybeUserAccountCredentials = ReadTokensFromPersistentStorage();
        }

        public bool HasTokens => _maybeUserAccountCredentials.IsSome;

        public async Task<Option<UserAccountCredentials>> GetUserAccountCredentials()
        {
            await _sync.WaitAsync();
            try
            {
                return _maybeUserAccountCredentials;
            }
            finally
            {
                _sync.Release();
            }
        }

        public async Task StoreCredentials(
            Option<BramemexTokens> maybeNewTokens,
            Option<string> maybeUserName)
        {
            await _sync.WaitAsync();
            try
            {
                // User credentials are built only when both the name and the tokens are present.
                // If either is None, anonymous credentials are stored; for example, a name with no
                // tokens still stores anonymous.
                var newCredentials = maybeUserName.Bind(userData =>
                    maybeNewTokens.Map(bramemexTokens =>
                        UserAccountCredentials.FromBramemexTokens(userData, bramemexTokens)))
                    .IfNone(UserAccountCredentials.ForAnonymous());

                _settingsProvider.UserAccountCredentials = newCredentials;
                // The cache is reloaded from the provider rather than taken from newCredentials,
                // so it reflects what the provider returns.
                _maybeUserAccountCredentials = _settingsProvider.UserAccountCredentials;
                // A name without tokens reports anonymous while also marking that a name was
                // given.
                _authMetricTracker.StoreBramemexTokens(newCredentials.IsAnonymous, maybeUserName.IsSome);
            }
            finally
            {
                _sync.Release();
            }
        }

        public async Task<Option<UserAccountCredentials>> RemoveTokens()
        {
            Option<UserAccountCredentials> removedUserAccount;
            await _sync.WaitAsync();
            try
            {
                removedUserAccount = _maybeUserAccountCredentials;
                _maybeUserAccountCredentials = None;
                _settingsProvider.UserAccountCredentials = null;
            }
            finally
            {
                _sync.Release();
            }

            // The metric is recorded after the semaphore is released, so the tracker call does not
            // hold the lock.
            _authMetricTracker.RemoveBramemexTokens();

            return removedUserAccount;
        }

        private Option<UserAccountCredentials> ReadTokensFromPersistentStorage()
        {
            return Optional(_settingsProvider.UserAccountCredentials);
        }

        private readonly IAuthSettingsProvider _settingsProvider;
        private readonly IAuthMetricTracker _authMetricTracker;

        /// <summary>
        /// A one-slot SemaphoreSlim is used because its WaitAsync can be awaited.
        /// </summary>
        private readonly SemaphoreSlim _sync = new SemaphoreSlim(1, 1);

        private Option<UserAccountCredentials> _maybeUserAccountCredentials = None;
    }
}
