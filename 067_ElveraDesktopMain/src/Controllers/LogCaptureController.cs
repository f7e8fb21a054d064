/*
 * Manages diagnostic log capture: it turns file logging on and off, and when a user asks for logs
 * it also raises extra log sources and native hook measurement, then restores the earlier settings
 * afterwards. File logging starts automatically once an account login sets its flag, or on request
 * through EnableFileLogging. A user-triggered enable saves the current extra-log settings, forces
 * them on, starts hook measurement and arms a one-shot timer. Disabling restores the saved
 * settings and stops measurement if the automatic run still owns it. The timer callback,
 * EnablePerformanceMeasurement and Dispose all read _didStartAutoPerformanceMeasurement to decide
 * which of them switches measurement off.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Logging;
using Elvera.Desktop.Attachment.Interop;
using Elvera.Desktop.Attachment.Settings;
using Elvera.Desktop.Core;
using Elvera.Desktop.Experimentation.Framework;
using Elvera.Desktop.Services.Logging;
using LanguageExt;

namespace Elvera.Desktop.Main.Controllers
{
    internal sealed class LogCaptureController : IDisposable
    {
        /// <summary>
        /// Length of the window after which measurement started by a user log trigger is switched
        /// off by the timer.
        /// </summary>
        private static readonly TimeSpan _autoPerformanceMeasurementTimeout = TimeSpan.FromMinutes(30);
        private static readonly ILogger _logger = LoggingManager.GetLogger<LogCaptureController>();
        private readonly ILoggingService _loggingService;
        private readonly IExperimentSettingsProvider _experimentSettingsProvider;
        private readonly IDetailedSystemInformationService _detailedSystemInformationService;
        private readonly IUserInformationService _userInformationService;
        private readonly ICrashEventLogsService _crashEventLogsService;
        private readonly INativeInteropFactory _nativeInteropFactory;
        private readonly ICoreSettingsProvider _coreSettingsProvider;
        private readonly ICapiBasicSettingsProvider _capiSettingsProvider;
        /// <summary>
        /// Created stopped in the constructor and armed only by a user-triggered enable.
        /// </summary>
        private readonly System.Threading.Timer _autoPerformanceMeasurementTimer;

        private LogFlags _flags;
        /// <summary>
        /// True only while measurement started by a user-triggered enable has not yet been stopped
        /// by the timer, an explicit user request or Dispose.
        /// </summary>
        private bool _didStartAutoPerformanceMeasurement = false;
        /// <summary>
        /// Value each extra log type had before the user-triggered enable forced it on; None when
        /// there is nothing to restore.
        /// </summary>
        private Option<Dictionary<AdditionalLogType, bool>> _extendedRestoreState;
        /// <summary>
        /// Reset to 1 each time file logging is enabled, so markers are numbered per capture.
        /// </summary>
        private int _investigationMarkNumber = 1;

        public LogCaptureController(
            ILoggingService loggingService,
            IExperimentSettingsProvider experimentSettingsProvider,
            IDetailedSystemInformationService detailedSystemInformationService,
            IUserInformationService userInformationService,
            ICrashEventLogsService crashEventLogsService,
            INativeInteropFactory nativeInteropFactory,
            ICoreSettingsProvider coreSettingsProvider,
            ICapiBasicSettingsProvider capiSettingsProvider)
        {
            _loggingService = loggingService;
            _experimentSettingsProvider = experimentSettingsProvider;
            _detailedSystemInformationService = detailedSystemInformationService;
            _userInformationService = userInformationService;
            _crashEventLogsService = crashEventLogsService;
            _nativeInteropFactory = nativeInteropFactory;
            _coreSettingsProvider = coreSettingsProvider;
            _capiSettingsProvider = capiSettingsProvider;

            // ProductionBuild is set here with no condition, so IsExtendedLoggingAllowed starts
            // true; callers can change the property afterwards.
            _flags |= LogFlags.ProductionBuild;
            IsExtendedLoggingAllowed = _flags.HasFlag(LogFlags.ProductionBuild);

            // Due time and period are both Infinite, so the callback never fires until Change arms
            // it.
            _autoPerformanceMeasurementTimer = new System.Threading.Timer(_ => OnAutoPerformanceMeasurementTimeout(), null, Timeout.Infinite, Timeout.Infinite);
        }

        public event Event OnFileLoggingEnabled;

        public event Event OnFileLoggingDisabled;

        public bool IsExtendedLoggingAllowed { get; set; }

        public bool IsFileLoggingEnabled => _loggingService.IsFileLoggingEnabled;

        public void OnElveraAccountLoggedIn()
        {
            _flags |= LogFlags.ElveraAccount;
            UpdateLoggingState();
        }

        public void EnablePerformanceMeasurement(bool enable)
        {
            // An explicit request takes over from the automatic run: the timer is cancelled and
            // the flag cleared, so neither the timeout nor a later disable overrides the user's
            // choice.
            if (_didStartAutoPerformanceMeasurement)
            {
                _logger.Debug("User requested performance measurement during automatic measurement - cancelling timeout.");
                _autoPerformanceMeasurementTimer.Change(Timeout.Infinite, Timeout.Infinite);
                _didStartAutoPerformanceMeasurement = false;
            }

            EnablePerformanceMeasurementCore(enable);
        }

        public void EnableFileLogging(bool enable, LogCaptureReason reason)
        {
            if (enable)
            {
                _investigationMarkNumber = 1;
                // Startup diagnostics are written only on the off-to-on transition, so a login
                // enable followed by a user trigger does not log them twice.
                if (_loggingService.IsFileLoggingEnabled is false)
                {
                    _loggingService.EnableFileLogging();
                    OnFileLoggingEnabledCore();
                }

                // Automatic enables, and user triggers when extended logging is not allowed, end
                // here with only file logging on.
                if (reason == LogCaptureReason.UserTrigger && IsExtendedLoggingAllowed)
                {
                    _logger.Debug("Enabling additional logs and performance measurement on user log trigger.");

                    // Filled by the local function EnableMeasure, which records the prior value
                    // before forcing the type on. Example: if Capi logging was false, the map gets
                    // Capi=false, and disabling later sets it back to false.
                    var restoreState = new Dictionary<AdditionalLogType, bool>();
                    EnableMeasure(AdditionalLogType.Capi, _capiSettingsProvider.IsCapiLoggingEnabled);
                    EnableMeasure(AdditionalLogType.Highlights, _coreSettingsProvider.EnableHighlightsExtraLogging);
                    EnablePerformanceMeasurementCore(true);

                    _extendedRestoreState = restoreState;
                    _didStartAutoPerformanceMeasurement = true;

                    // Period InfiniteTimeSpan makes this a single firing after the timeout.
                    _autoPerformanceMeasurementTimer.Change(_autoPerformanceMeasurementTimeout, System.Threading.Timeout.InfiniteTimeSpan);

                    return;

                    void EnableMeasure(AdditionalLogType type, bool currentValue)
                    {
                        restoreState.Add(type, currentValue);
                        EnableAdditionalLogs(type, true);
                    }
                }
            }
            else
            {
                // Subscribers are notified before the service stops writing to file.
                OnFileLoggingDisabled?.Invoke();
                _loggingService.DisableFileLogging();

                // Iter runs the body only when a saved state is present; clearing it afterwards
                // stops a second disable from restoring again.
                _extendedRestoreState.Iter(restoreState =>
                {
                    foreach (var entry in restoreState)
                        EnableAdditionalLogs(entry.Key, entry.Value);
                });
                _extendedRestoreState = Prelude.None;

                // Measurement is switched off only if the automatic run still owns it; if the user
                // took it over, their setting is left as it is.
                if (_didStartAutoPerformanceMeasurement)
                {
                    _autoPerformanceMeasurementTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    EnablePerformanceMeasurementCore(false);
                }
            }
        }

        /// <summary>
        /// Writes straight to the settings providers; also used to put back the saved values when
        /// logging is disabled.
        /// </summary>
        public void EnableAdditionalLogs(AdditionalLogType type, bool enable)
        {
            switch (type)
            {
                case AdditionalLogType.Capi:
                    _capiSettingsProvider.IsCapiLoggingEnabled = enable;
                    break;
                case AdditionalLogType.Highlights:
                    _coreSettingsProvider.EnableHighlightsExtraLogging = enable;
                    break;
                default:
                    _logger.Warn("Unknown additional log type: {0}.", type);
                    break;
            }
        }

        public void RegisterLogInvestigationMarker()
        {
            // Postfix increment logs the current number and then advances it, so the first mark
            // after an enable is #1, the next #2.
            _logger.Debug(">>>>>>>>>> Investigation Mark #{0} <<<<<<<<<<", _investigationMarkNumber++);
        }

        public void Dispose()
        {
            // Stops measurement the automatic run still owns before releasing the timer.
            if (_didStartAutoPerformanceMeasurement)
            {
                EnablePerformanceMeasurementCore(false);
                _didStartAutoPerformanceMeasurement = false;
            }

            _autoPerformanceMeasurementTimer.Dispose();
        }

        /// <summary>
        /// Writes a snapshot of experiment, system, user and crash information into the newly
        /// started log before raising the event.
        /// </summary>
        private void OnFileLoggingEnabledCore()
        {
            _experimentSettingsProvider.LogGatesAndExperiments();
            _detailedSystemInformationService.Log();
            _userInformationService.Log();
            _crashEventLogsService.Log();
            OnFileLoggingEnabled?.Invoke();
        }

        private void EnablePerformanceMeasurementCore(bool enable)
        {
            _logger.Debug("Enabling performance measurement: {0}", enable);
            _nativeInteropFactory.SetHooksMeasurementState(enable);
        }

        private void UpdateLoggingState()
        {
            // Only the account flag triggers automatic file logging; ProductionBuild has no effect
            // here.
            if (_flags.HasFlag(LogFlags.ElveraAccount))
            {
                EnableFileLogging(true, LogCaptureReason.Automatic);
                _logger.Debug("Enabled file logs for Elvera account");
            }
        }

        /// <summary>
        /// Runs on the timer; the flag check makes a late firing a no-op once the user has taken
        /// over measurement.
        /// </summary>
        private void OnAutoPerformanceMeasurementTimeout()
        {
            if (_didStartAutoPerformanceMeasurement)
            {
                _logger.Debug("Disabled performance measurement after a timeout.");
                _didStartAutoPerformanceMeasurement = false;
                EnablePerformanceMeasurementCore(false);
            }
        }

        public enum AdditionalLogType
        {
            Capi,
            Highlights,
        }

        public enum LogCaptureReason
        {
            Automatic,
            UserTrigger
        }

        /// <summary>
        /// Bits combined in _flags.
        /// </summary>
        [Flags]
        private enum LogFlags
        {
            ProductionBuild = 1 << 0,
            ElveraAccount = 1 << 1,
        }
    }
}
