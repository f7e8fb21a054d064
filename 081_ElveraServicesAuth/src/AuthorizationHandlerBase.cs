using System;
using System.Threading.Tasks;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Logging;
using Elvera.Common.Parallel.Tasks;
using Elvera.Desktop.BusinessMetric.Abstractions;
using Elvera.Services.Auth.Data;
using Elvera.Services.Auth.Interfaces;
using Elvera.Services.Auth.Interfaces.ExperimentSettings;
using Elvera.Tracking;

namespace Elvera.Services.Auth
{
    /// <summary>
    /// What the sign-in sessions share: their identity events, their metrics and the experiment
    /// settings update that follows a sign-in.
    /// </summary>
    public abstract class AuthorizationHandlerBase
    {
        private readonly ITaskRunner _taskRunner;
        private readonly IInfoStorage _infoStorage;

        protected AuthorizationHandlerBase(
            IAuthMetricTracker authMetricTracker,
            IAuthSettingsProvider settingsProvider,
            ITaskRunner taskRunner,
            IInfoStorage infoStorage)
        {
            AuthMetricTracker = authMetricTracker;
            _taskRunner = taskRunner;
            _infoStorage = infoStorage;
            Logger = LoggingManager.GetLogger(GetType().Name);
        }

        public event Event<AuthResult, AuthIntent> IdentityChanged;

        public event Event BeforeIdentityChanged;

        /// <summary>
        /// Refreshes the experiment settings after a sign-in; none when unset.
        /// </summary>
        public IExperimentSettingsUpdater ExperimentSettingsUpdater { get; set; }

        protected IAuthMetricTracker AuthMetricTracker { get; }

        protected ILogger Logger { get; }

        protected void RaiseBeforeIdentityChanged() => BeforeIdentityChanged?.Invoke();

        protected void RaiseIdentityChanged(AuthResult authResult, AuthIntent authIntent) => IdentityChanged?.Invoke(authResult, authIntent);

        /// <summary>
        /// Raises IdentityChanged on the task runner, so listeners run after the caller has let go
        /// of its lock.
        /// </summary>
        protected void PropagateIdentityChanged(AuthResult authResult, AuthIntent authIntent)
        {
            _taskRunner.Run(() => RaiseIdentityChanged(authResult, authIntent));
        }

        protected void ReportAuthMetrics(AuthResult authResult)
        {
            AuthMetricTracker.Authorized(authResult.AuthStatus.ToString(), authResult.UserInfo.ConvertUserTypeToString(), authResult.AuthorizationType);
        }

        protected void ReportAuthorizationCompleted(AuthResult authResult, AuthIntent authIntent, bool upgradeAfterAuth)
        {
            AuthMetricTracker.AuthorizationCompleted(authIntent.ToString(), authResult.AuthStatus.ToString(), upgradeAfterAuth);
        }

        /// <summary>
        /// A failed update is reported, not thrown: the sign-in stands without it.
        /// </summary>
        protected async Task UpdateFeatureSettings(AuthResult authResult)
        {
            var updater = ExperimentSettingsUpdater;
            if (updater == null)
                return;

            try
            {
                await _taskRunner.Run(() => updater.UpdateExperimentSettingsAsync());
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "Experiment settings were not updated after " + authResult.AuthStatus);
                _infoStorage.Report<AuthorizationHandlerBase>("Experiment settings update failed: " + ex.Message);
            }
        }

        protected void LogAuthResult(string caller, AuthStatus authStatus, UserInfo userInfo)
        {
            Logger.Debug($"{caller}: {authStatus}, {userInfo.ConvertUserTypeToString()} user");
        }
    }
}
