/*
 * Restarts the desktop application, either right after an unhandled error or on a timer tick once
 * a controlled restart has been scheduled, and lets the new instance find out why it was started.
 * Every restart goes through StartNewInstance. Under a lock it sets a one-shot flag and launches
 * the current executable with a recovery marker, an error name and a Base64 reason; the handler
 * then shuts the old process down if the flags allow it. Feature flags come from a provider
 * injected later through a setter, and until it is set every flag reads as false. The new instance
 * calls IsApplicationRestartedAfterException, then WaitForPreviousInstanceShutdown to parse those
 * arguments and wait for the old process to exit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Timers;
using Elvera.Common.Abstractions;
using Elvera.Desktop.Features;
using Elvera.Desktop.Gnar.ApplicationRecovery;
using LanguageExt;
using NLog;
using static LanguageExt.Prelude;
using Timer = System.Timers.Timer;

namespace Elvera.Desktop.Services.ApplicationRecovery
{
    public class ApplicationRecoveryService : IRecoveryRestartService, IRecoveryCleanupService, IDisposable
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Accepts only names made of letters, digits and dots that end in "Exception", e.g.
        /// "System.IO.IOException"; anything else leaves the parsed error name empty.
        /// </summary>
        private static readonly Regex _exceptionNameFormatRegex = new Regex(@"^[a-zA-Z0-9.]*Exception$");

        /// <summary>
        /// These three build the new instance's command line, e.g. `recovery-restart
        /// restartErrorType=X restartReason="..."`: a bare marker plus two name=value pairs read
        /// back by GetErrorAndReasonFromArgs.
        /// </summary>
        private const string _restartAfterExceptionArgument = "recovery-restart";
        private const string _restartErrorNameArgument = "restartErrorType";
        private const string _restartReasonArgument = "restartReason";

        private readonly IDateTimeProvider                           _dateTimeProvider;
        private readonly IRestartApplicationHandler                  _restartApplicationHandler;
        private readonly TimeSpan                                    _recoveryRestartInterval;
        private readonly Timer                                       _scheduledRestartTimer;
        /// <summary>
        /// Reason of the pending controlled restart; None means nothing is scheduled. Set by
        /// ScheduleRestart, cleared by CancelScheduledRestart or after a successful timer-driven
        /// restart, and read on the timer's thread.
        /// </summary>
        private          Option<string>                              _scheduledRestartReason;
        private readonly object                                      _lock = new object();
        /// <summary>
        /// Volatile because IsRestartAfterErrorPossible reads it outside the lock. Once
        /// StartNewInstance sets it, it stays true unless the launch fails, which blocks any second
        /// restart from this process.
        /// </summary>
        private          volatile bool                               _isRestartRequested;
        /// <summary>
        /// Null until SetFeatureAvailabilityProvider is called; the flag properties below then
        /// return false.
        /// </summary>
        private          IFeatureAvailabilityProvider                _featureAvailabilityProvider;
        private          IApplicationRecoveryMetricTracker           _metricTracker;
        private          bool                                        _isDisposed;

        public ApplicationRecoveryService(
            IDateTimeProvider dateTimeProvider,
            IRestartApplicationHandler restartApplicationHandler,
            TimeSpan recoveryRestartInterval = default,
            TimeSpan scheduledRestartCheckInterval = default)
        {
            _dateTimeProvider          = dateTimeProvider;
            _restartApplicationHandler = restartApplicationHandler;
            // A default (zero) argument means 5 minutes. An error restart needs uptime above this,
            // so with the default a crash at 3 minutes uptime gets no restart.
            _recoveryRestartInterval   = TimeSpan.Zero.Equals(recoveryRestartInterval) ? TimeSpan.FromMinutes(5) : recoveryRestartInterval;
            scheduledRestartCheckInterval =
                TimeSpan.Zero.Equals(scheduledRestartCheckInterval) ? TimeSpan.FromMinutes(10) : scheduledRestartCheckInterval;

            // The timer starts here and fires every check interval (default 10 minutes) until
            // disposal, so a scheduled restart runs up to one interval after ScheduleRestart.
            _scheduledRestartTimer = new Timer(scheduledRestartCheckInterval.TotalMilliseconds);
            _scheduledRestartTimer.AutoReset =  true;
            _scheduledRestartTimer.Elapsed   += TriggerControlledRestart;
            _scheduledRestartTimer.Start();
        }

        /// <summary>
        /// All three must hold; the uptime comparison is strict, so uptime exactly equal to the
        /// interval is still too early.
        /// </summary>
        public bool IsRestartAfterErrorPossible => IsRestartAfterExceptionEnabled && !_isRestartRequested
                                                                                  && _dateTimeProvider.TimeSinceAppStart >
                                                                                  _recoveryRestartInterval;

        public bool IsRestartRequested => _isRestartRequested;

        /// <summary>
        /// A missing provider yields false through ??, and a provider that throws yields false
        /// through Try, so these flags never throw.
        /// </summary>
        private bool IsRestartAfterExceptionEnabled => Try(() => _featureAvailabilityProvider?.IsRestartAfterExceptionEnabled ?? false).ToOption().IfNone(false);
        private bool IsForceShutdownAfterExceptionEnabled => Try(() => _featureAvailabilityProvider?.IsForceShutdownAfterExceptionEnabled ?? false).ToOption().IfNone(false);
        private bool IsControlledRestartEnabled => Try(() => _featureAvailabilityProvider?.IsControlledRestartEnabled ?? false).ToOption().IfNone(false);

        public void SetFeatureAvailabilityProvider(IFeatureAvailabilityProvider featureAvailabilityProvider)
        {
            _featureAvailabilityProvider = featureAvailabilityProvider;
        }

        public void SetApplicationRecoveryMetricTracker(IApplicationRecoveryMetricTracker metricTracker)
        {
            _metricTracker = metricTracker;
        }

        public void RestartApplicationAfterException(string crashId, string error, string reason = "")
        {
            _logger.Debug($"Application recovery. Restart after exception. Up time: {_dateTimeProvider.TimeSinceAppStart}, " +
                          $"IsServiceEnabled: {IsRestartAfterExceptionEnabled}, " +
                          $"IsRestartRequested: {IsRestartRequested}, " +
                          $"PossibleRestartInterval: {_recoveryRestartInterval}");
            if (!IsRestartAfterErrorPossible)
            {
                _logger.Debug("Application recovery. Restart was not possible.");
                return;
            }

            // StartNewInstance checks the feature flag again inside its lock. Shutdown happens
            // only when a new process was launched and force shutdown is on; otherwise this method
            // just returns and the current process keeps running.
            if (StartNewInstance(() => IsRestartAfterExceptionEnabled, crashId, error, reason))
                if (IsForceShutdownAfterExceptionEnabled)
                {
                    _logger.Debug("Application recovery. Application is shutting down.");
                    _restartApplicationHandler.ShutdownApplication();
                }
        }

        public bool IsApplicationRestartedAfterException(string[] startupArgs)
        {
            if (startupArgs == null)
                return false;

            // Exact, case-sensitive match of the marker at any position; name=value arguments do
            // not count.
            return startupArgs.Any(arg => arg == _restartAfterExceptionArgument);
        }

        /// <summary>
        /// Parses the arguments first, then tries guardLockFunc(3000) up to five times, then checks
        /// up to five times for other same-named processes. Any failed stage or exception returns
        /// None with a warning.
        /// </summary>
        public Option<ApplicationRecoveryDetails> WaitForPreviousInstanceShutdown(Func<int, bool> guardLockFunc, string[] startupArgs)
        {
            var (restartErrorType, restartReason) = GetErrorAndReasonFromArgs(startupArgs);
            // The timer path passes the full name of ControlledRestartException as the error, so
            // this flags restarts that came from ScheduleRestart.
            bool wasControlled              = restartErrorType == typeof(ControlledRestartException).FullName;
            var  exceptionType              = $"ExceptionType: {restartErrorType}, Reason: {restartReason}, IsControlled: {wasControlled}";

            _logger.Debug($"Application recovery. Application is starting after a shutdown. {exceptionType}...");

            try
            {
                bool hasLock = false;
                for (int index = 0; index < 5; index++)
                {
                    if (guardLockFunc(3000))
                    {
                        hasLock = true;
                        break;
                    }
                }

                if (!hasLock)
                {
                    _logger.Warn($"Application recovery. Fail. Restart after exception. Obtain mutex. {exceptionType}");
                    return Option<ApplicationRecoveryDetails>.None;
                }

                // This is not a standard way to check for other app instances.
                // We can't be sure that other app instance is closed without sending a 'close' signal.
                // However, for avoiding additional complexity, we accept this check.
                // In general, in the worst-case scenario we can have two app instances even after this check due to timeout (30s).
                var hasShutdown = false;
                for (var index = 0; index < 5; index++)
                {
                    if (!GetOtherApplicationProcesses().Any())
                    {
                        hasShutdown = true;
                        break;
                    }

                    // Sleeps after every failed check, including the fifth, so giving up takes
                    // about 15 seconds.
                    System.Threading.Thread.Sleep(3000);
                }

                if (!hasShutdown)
                {
                    _logger.Warn($"Application recovery. Fail. Restart after exception. Other instances didn't shutdown. {exceptionType}");
                    return Option<ApplicationRecoveryDetails>.None;
                }

                _logger.Debug($"Application recovery. Successfull. Restart after exception. {exceptionType}");
                // Converts implicitly to Some.
                return new ApplicationRecoveryDetails(restartErrorType, wasControlled);
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, $"Application recovery. Fail. Wait for shutdown other application instances. {exceptionType}");
                return Option<ApplicationRecoveryDetails>.None;
            }
        }

        /// <summary>
        /// If controlled restart is off, any pending reason is dropped. A blank reason is ignored.
        /// The first reason wins: later calls, even with another reason, only report metrics (same
        /// reason? something pending?) and leave the pending one in place.
        /// </summary>
        public void ScheduleRestart(string reason)
        {
            _logger.Debug("Application recovery. Scheduling a controlled restart...");

            if (!IsControlledRestartEnabled)
            {
                _scheduledRestartReason = Option<string>.None;
                _logger.Debug("Application recovery. Unable to schedule a restart as the service is disabled.");
                return;
            }

            if (string.IsNullOrWhiteSpace(reason))
            {
                _logger.Debug("Application recovery. Controlled restart was not scheduled as the reason wast empty.");
                return;
            }

            bool scheduledReasonIsSame = _scheduledRestartReason.Map(scheduledReason => scheduledReason == reason).IfNone(false);
            _metricTracker?.TrackScheduleRestart(scheduledReasonIsSame, _scheduledRestartReason.IsSome);

            if (_scheduledRestartReason.IsNone)
                _scheduledRestartReason = reason;
            else
                _logger.Debug("Application recovery. A restart has already been scheduled and will be executed in next check interval.");
        }

        /// <summary>
        /// Clears the pending restart only when the reason matches exactly; a blank or different
        /// reason leaves it scheduled, though a non-blank one is still reported to the metric
        /// tracker.
        /// </summary>
        public void CancelScheduledRestart(string reason)
        {
            if (string.IsNullOrWhiteSpace(reason))
                return;

            bool scheduledReasonIsSame = _scheduledRestartReason.Map(scheduledReason => scheduledReason == reason).IfNone(false);
            _metricTracker?.TrackCancelScheduledRestart(scheduledReasonIsSame, _scheduledRestartReason.IsSome);

            if (scheduledReasonIsSame)
                _scheduledRestartReason = Option<string>.None;
        }

        /// <summary>
        /// Runs on a timer thread on every tick. It does nothing when disabled or when no reason is
        /// pending. With a debugger attached the reason is kept, so the restart is tried again on a
        /// later tick.
        /// </summary>
        private void TriggerControlledRestart(object sender, ElapsedEventArgs e)
        {
            if (!IsControlledRestartEnabled)
            {
                _logger.Debug("Application recovery. A controlled restart can not be executed as the service is disabled.");
                return;
            }

            _scheduledRestartReason.IfSome(reason =>
            {
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    _logger.Debug("Application recovery. A controlled restart can not be executed with debugger attached.");
                    return;
                }

                _logger.Debug($"Application recovery. A controlled restart is being executed. Reason: {reason}");
                // A fresh GUID serves as the crash id, and the error is the full name of
                // ControlledRestartException, so the new instance sees the restart as controlled.
                if (StartNewInstance(() => IsControlledRestartEnabled, Guid.NewGuid().ToString(), typeof(ControlledRestartException).FullName,
                    reason))
                {
                    _logger.Debug("Application recovery. Application is shutting down.");
                    // Cleared only after a successful launch; if the launch fails, the reason
                    // stays and the next tick tries again.
                    _scheduledRestartReason = Option<string>.None;
                    _restartApplicationHandler.ShutdownApplication();
                }
            });
        }

        /// <summary>
        /// The lock makes the check-and-set of _isRestartRequested atomic, so a crash restart and a
        /// timer restart cannot both launch. The enabled check is passed as a delegate so it is
        /// read inside the lock. A missing executable or a thrown exception resets the flag and
        /// returns false.
        /// </summary>
        private bool StartNewInstance(Func<bool> isServiceEnabled, string crashId, string error, string reason = "")
        {
            lock (_lock)
            {
                if (!isServiceEnabled() || _isRestartRequested)
                {
                    _logger.Debug("Application recovery. Starting new instance was not possible. " +
                                  $"IsServiceEnabled: {IsRestartAfterExceptionEnabled}, " +
                                  $"IsRestartRequested: {IsRestartRequested}");
                    return false;
                }

                _isRestartRequested = true;
                var args =
                    $"CrashId: {crashId}, Error: {error}, Reason: {reason}, Uptime: {_dateTimeProvider.TimeSinceAppStart}";
                try
                {
                    // Example: error "System.InvalidOperationException" with reason "low memory"
                    // gives `recovery-restart restartErrorType=System.InvalidOperationException
                    // restartReason="bG93IG1lbW9yeQ=="`. A blank reason passes through unencoded.
                    var argument    = $"{_restartAfterExceptionArgument} {_restartErrorNameArgument}={error} {_restartReasonArgument}=\"{ToBase64String(reason)}\"";
                    // Relaunches the executable of the running process; an empty or nonexistent
                    // path cancels the restart.
                    var mainModule  = System.Diagnostics.Process.GetCurrentProcess().MainModule;
                    var newFilePath = mainModule?.FileName;
                    if (string.IsNullOrEmpty(newFilePath) || !File.Exists(newFilePath))
                    {
                        _isRestartRequested = false;
                        _logger.Debug($"Application recovery. Unable to trigger application start for exe path: '{newFilePath}'. ");
                        return false;
                    }

                    _logger.Debug($"Application recovery. Triggering start of the process for '{newFilePath}' with arguments: {argument}");
                    _restartApplicationHandler.StartNewApplication(newFilePath, argument);
                    // The second argument tells the tracker whether this was a controlled restart.
                    _metricTracker?.TrackRestartInitiated(error,
                        error == typeof(ControlledRestartException).FullName);

                    _logger.Debug($"Application recovery. Successful. Start new instance... {args}");
                    return true;
                }
                catch (Exception ex)
                {
                    _isRestartRequested = false;
                    _logger.Warn(ex, $"Application recovery. Fail. Start new instance. {args}");
                    return false;
                }
            }
        }

        /// <summary>
        /// Splits each argument at its first '=', so '=' characters from Base64 padding stay in the
        /// value. Arguments without '=', starting with '=', or with nothing after it are dropped. A
        /// repeated name makes ToDictionary throw, and the catch then returns both values empty. A
        /// bad Base64 reason only loses the reason, since the error name was already set. Null args
        /// give an empty dictionary.
        /// </summary>
        public static (string ErrorName, string Reason) GetErrorAndReasonFromArgs(IEnumerable<string> args)
        {
            var restartError  = string.Empty;
            var restartReason = string.Empty;

            try
            {
                var arguments = args?.Select(x =>
                        {
                            var separatorIndex = x.IndexOf('=');
                            return (Arg: x,
                                SeparatorIndex: separatorIndex,
                                ArgLenIsCorrect: separatorIndex > 0 && separatorIndex < x.Length - 1);
                        })
                       .Where(x => x.SeparatorIndex > 0 && x.ArgLenIsCorrect)
                       .Select(x => (Name: x.Arg.Substring(0, x.SeparatorIndex),
                            Value: x.Arg.Substring(x.SeparatorIndex + 1)))
                       .ToDictionary(k => k.Name, v => v.Value)
                   ?? new Dictionary<string, string>();

                // The error name is kept only if it matches the regex and is shorter than 200
                // characters; otherwise it stays empty.
                if (arguments.TryGetValue(_restartErrorNameArgument, out var errorType)
                    && _exceptionNameFormatRegex.IsMatch(errorType)
                    && errorType.Length < 200)
                    restartError = errorType;

                // Strips surrounding double quotes if present, then decodes, e.g.
                // "\"bG93IG1lbW9yeQ==\"" becomes "low memory".
                if (arguments.TryGetValue(_restartReasonArgument, out var reason))
                    restartReason = FromBase64String(reason.TrimStart('\"').TrimEnd('\"'));
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "Application recovery. Can't parse exception type or reason that caused restart.");
            }

            return (restartError, restartReason);
        }

        /// <summary>
        /// Matches every process with the current process name except this one, so any other
        /// running copy with that name counts, not only the crashed instance.
        /// </summary>
        private static IEnumerable<System.Diagnostics.Process> GetOtherApplicationProcesses()
        {
            var currentProcess = System.Diagnostics.Process.GetCurrentProcess();
            return System.Diagnostics.Process.GetProcessesByName(currentProcess.ProcessName)
                       .Where(p => p.Id != currentProcess.Id);
        }

        /// <summary>
        /// Blank input is returned unchanged, not encoded.
        /// </summary>
        private static string ToBase64String(string plainText)
        {
            if (string.IsNullOrWhiteSpace(plainText))
                return plainText;

            return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText));
        }

        private static string FromBase64String(string base64Encoded)
        {
            if (string.IsNullOrWhiteSpace(base64Encoded))
                return base64Encoded;

            // Restores stripped padding: length mod 4 of 2 gets "==" and of 3 gets "=", e.g. "eQ"
            // becomes "eQ==" and decodes to "y". Mod 1 is left as is, and Convert.FromBase64String
            // then throws a FormatException.
            switch (base64Encoded.Length % 4)
            {
                // Pad with trailing '='s
                case 2: base64Encoded += "=="; break;
                case 3: base64Encoded += "="; break;
            }

            // Convert base64-encoded string and return the UTF-8 decoded string
            var data = Convert.FromBase64String(base64Encoded);
            return Encoding.UTF8.GetString(data);
        }

        /// <summary>
        /// Repeated calls do nothing. Unhooking the handler before disposal stops further ticks
        /// from reaching TriggerControlledRestart.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
                return;

            _isDisposed = true;
            if (_scheduledRestartTimer != null)
            {
                _scheduledRestartTimer.Elapsed -= TriggerControlledRestart;
            }
            _scheduledRestartTimer?.Dispose();
        }
    }

    /// <summary>
    /// Startup-side contract used by the new instance to detect a recovery restart and wait for the
    /// old process.
    /// </summary>
    public interface IRecoveryCleanupService
    {
        void SetFeatureAvailabilityProvider(IFeatureAvailabilityProvider featureAvailabilityProvider);

        /// <summary>
        /// Returns true if the current app instance was restarted after a crash
        /// </summary>
        bool IsApplicationRestartedAfterException(string[] startupArgs);

        /// <summary>
        /// Wait for shutdown other application instances (which were crashed)
        /// </summary>
        /// <returns>Details of the error which caused shutdown</returns>
        Option<ApplicationRecoveryDetails> WaitForPreviousInstanceShutdown(Func<int, bool> guardLockFunc, string[] startupArgs);
    }

    /// <summary>
    /// Contract used by the running instance to trigger, schedule or cancel restarts.
    /// </summary>
    public interface IRecoveryRestartService
    {
        /// <summary>
        /// 1. Restart-after-exception opt-in feature is enabled
        /// 2. Restart hasn't been requested already
        /// 3. Start enough time since app start
        /// </summary>
        bool IsRestartAfterErrorPossible { get; }
        bool IsRestartRequested          { get; }

        /// <summary>
        /// Restart only if Restart after exception feature enabled
        /// </summary>
        void RestartApplicationAfterException(string crashId, string error, string reason = "");
        void ScheduleRestart(string reason);
        void CancelScheduledRestart(string reason);
    }
}
