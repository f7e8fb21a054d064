/*
 * Installs process-wide handlers for exceptions that escape normal handling, then logs each one as
 * fatal, reports it to a metrics tracker and asks a recovery service to restart the app. Init
 * wires the handlers and stores the restart service, and TrackExceptions adds the tracker
 * separately. Until then, the tracker's values fall back to defaults. Both services sit in static
 * fields shared by every call.
 */
using System;
using System.Threading.Tasks;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Services.ApplicationRecovery;
using Elvera.Desktop.Services.Logging;
using NLog;

namespace Elvera.Desktop
{
    public static class GlobalExceptionObserver
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private static IRecoveryRestartService _recoveryRestartService;
        private static IBusinessMetricTracker _businessMetricTracker;

        public static void Init(IRecoveryRestartService recoveryRestartService)
        {
            _recoveryRestartService = recoveryRestartService;
            AppDomain.CurrentDomain.UnhandledException += UnhandledExceptionHandler;
            TaskScheduler.UnobservedTaskException += OnUnobservedTaskException;
        }

        public static void TrackExceptions(IBusinessMetricTracker businessMetricTracker)
        {
            _businessMetricTracker = businessMetricTracker;
        }

        /// <summary>
        /// A fresh GUID crashId ties together the log entry, the metric and the restart request,
        /// while the exception hash goes to the log and the metric.
        /// </summary>
        public static void LogFatalAndRestartApplication(Exception exception, string message)
        {
            string hash = ExceptionInfoProvider.GetHash(exception);
            string exceptionType = exception.GetType().FullName;
            string crashId = Guid.NewGuid().ToString();
            // The ?. and ?? reads let this run before TrackExceptions. For example, with no
            // tracker, UiType is logged as Undefined and InstallerType as Unknown.
            string currentUiType = (_businessMetricTracker?.CurrentUiType ?? MaybeUiType.Undefined).ToString();
            bool isSduiFeed = _businessMetricTracker?.IsSduiFeed ?? false;
            bool isGButtonAnchoringEnabled = _businessMetricTracker?.IsGButtonAnchoringEnabled ?? false;
            bool isAnchoringAnimationEnabled = _businessMetricTracker?.IsAnchoringAnimationEnabled ?? false;
            string installerType = (_businessMetricTracker?.CurrentInstallerType ?? InstallerType.Unknown).ToString();

            var properties = new
            {
                Hash = hash,
                CrashId = crashId,
                ExceptionType = exceptionType,
                CanRestart = _recoveryRestartService?.IsRestartAfterErrorPossible,
                OSVersion = Environment.OSVersion.Version.ToString(),
                UiType = currentUiType,
                IsSduiFeed = isSduiFeed,
                IsGButtonAnchoringEnabled = isGButtonAnchoringEnabled,
                IsAnchoringAnimationEnabled = isAnchoringAnimationEnabled,
                InstallerType = installerType
            };

            _logger.Fatal(exception, $"{message}\nhash={hash}\ncrashId={crashId}", properties);
            _businessMetricTracker?.TrackFatalException(crashId, exceptionType, message, hash, isSduiFeed);
            // The flush comes before the restart call, so buffered log targets write the fatal
            // entry first.
            LogManager.Flush();
            _recoveryRestartService?.RestartApplicationAfterException(crashId, exceptionType);
        }

        private static void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs args)
        {
            LogFatalAndRestartApplication(args.ExceptionObject as Exception, "Unhandled exception");
        }

        private static void OnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs args)
        {
            // Throws the task's AggregateException from inside the handler rather than marking it
            // observed.
            throw args.Exception;
        }
    }
}
