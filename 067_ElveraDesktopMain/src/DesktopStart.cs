using System;
using System.IO;
using System.Linq;
using System.Threading;
using Elvera.Auth;
using Elvera.Common.Abstractions;
using Elvera.Desktop.Main.Settings;
using Elvera.Desktop.Main.UserInterface.Fluid;
using Elvera.Desktop.Services.ApplicationRecovery;
using Elvera.Desktop.Services.Logging;
using Elvera.UI.Common.Utils.Assets;
using Elvera.Utils;
using Elvera.Utils.Automation.UIAutomation;
using Elvera.Utils.Dispatching;
using Elvera.Utils.Pipes;
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;

namespace Elvera.Desktop.Main
{
    /// <summary>
    /// The desktop program's first steps before any window: the log, the crash observer with its
    /// restart, the one-instance guard (waited on when this run is the restart after a crash) and
    /// the settings file. The program then makes the composition over its UI thread. A start given
    /// the browser sign-in's callback URL hands its code to the waiting instance and ends.
    /// </summary>
    public sealed class DesktopStart : IDisposable
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The scheme of the app's URLs, which the system hands to a new start of the program.
        /// </summary>
        private const string UrlScheme = "elvera";

        private readonly string[] _args;
        private readonly SingleInstanceGuard _guard;

        /// <param name="dataFolder">Where the settings file, the logs and the reports are kept.</param>
        /// <param name="instanceName">The guard's name; one process per name runs at a time.</param>
        public DesktopStart(string[] args, string dataFolder, IRestartApplicationHandler restartHandler,
            string instanceName = "Elvera.Desktop")
        {
            _args = args ?? Array.Empty<string>();
            DataFolder = dataFolder;
            _guard = new SingleInstanceGuard(instanceName);
            LoggingService = new LoggingService(Path.Combine(dataFolder, "Logs"));
            RecoveryService = new ApplicationRecoveryService(new DateTimeProvider(), restartHandler);
        }

        public string DataFolder { get; }

        public LoggingService LoggingService { get; }

        public ApplicationRecoveryService RecoveryService { get; }

        public DesktopSettings Settings { get; private set; }

        /// <summary>
        /// The crash type this run was restarted after, when it is such a run.
        /// </summary>
        public string RestartedAfter { get; private set; }

        /// <summary>
        /// Sets up the log, attaches the crash observer and takes the one-instance guard. False when
        /// another instance holds it (a restart after a crash waits for the old one to end first),
        /// or when this start only hands over a sign-in callback: the program then ends. A host that
        /// has its own crash handling (a test run) leaves the observer out.
        /// </summary>
        public bool TryBegin(bool observeCrashes = true)
        {
            ConfigureBaseLog();
            var callbackUrl = _args.FirstOrDefault(arg => arg.StartsWith(UrlScheme + "://", StringComparison.OrdinalIgnoreCase));
            if (callbackUrl != null)
            {
                HandOverSignInCode(callbackUrl);
                return false;
            }

            if (observeCrashes)
            {
                GlobalExceptionObserver.Init(RecoveryService);
            }

            _logger.Info("Elvera desktop starting, args: " + string.Join(" ", _args));

            if (RecoveryService.IsApplicationRestartedAfterException(_args))
            {
                var details = RecoveryService.WaitForPreviousInstanceShutdown(TryLockWithin, _args);
                if (details.IsNone)
                {
                    _logger.Warn("Restart after a crash: the previous instance still runs; this one ends.");
                    return false;
                }

                details.IfSome(d => RestartedAfter = d.ExceptionTypeName);
            }
            else if (!_guard.TryLock())
            {
                _logger.Info("Another instance runs; this one ends.");
                return false;
            }

            Settings = DesktopSettings.Load(Path.Combine(DataFolder, "settings.json"));
            return true;
        }

        /// <summary>
        /// The browser's sign-in ends at the app's callback URL (elvera://oauth?code=…&amp;code_challenge=…):
        /// the code goes to the instance waiting on the pipe that the code challenge names.
        /// </summary>
        private static void HandOverSignInCode(string url)
        {
            var codes = Uri.TryCreate(url, UriKind.Absolute, out var uri) ? OAuthHelper.ParseAndVerifyOAuthQueryParams(uri, UrlScheme) : null;
            if (codes == null)
            {
                _logger.Warn("A start was given an app URL that is no sign-in callback; it ends.");
                return;
            }

            _logger.Info("Sign-in callback: the code goes to the waiting instance; this one ends.");
            using (var pipeClient = new OAuthPipeClient(codes.Value.CodeChallenge))
            {
                pipeClient.TrySend(codes.Value.Code, codes.Value.CodeChallenge);
            }
        }

        /// <summary>
        /// Warnings and errors always go to their own file beside the log that log capture turns
        /// on, so a crash is on record even when capture is off; the issue reporter collects both.
        /// </summary>
        private void ConfigureBaseLog()
        {
            var config = LogManager.Configuration ?? new LoggingConfiguration();
            var target = new FileTarget("desktopErrors")
            {
                FileName = Path.Combine(Path.GetDirectoryName(LoggingService.LogFilePath), "Elvera.Desktop.errors.log"),
                Layout = new SimpleLayout("${longdate} [${threadid}] ${level:uppercase=true} ${logger} ${message}${onexception:${newline}${exception:format=tostring}}"),
                CreateDirs = true,
                KeepFileOpen = false,
            };
            config.AddTarget(target);
            config.LoggingRules.Add(new LoggingRule("*", NLog.LogLevel.Warn, target));
            LogManager.Configuration = config;
        }

        /// <summary>
        /// The guard takes no time-out: the old instance gets the given time to let it go.
        /// </summary>
        private bool TryLockWithin(int milliseconds)
        {
            if (_guard.TryLock())
            {
                return true;
            }

            Thread.Sleep(milliseconds);
            return _guard.TryLock();
        }

        /// <summary>
        /// Makes the composition over the UI thread's dispatcher and the program's windows; the
        /// program starts it once its message loop runs. The sign-in's pipe is made as the system's
        /// pipes allow, where a host gives its own factory.
        /// </summary>
        public DesktopComposition Compose(IDispatcher dispatcher, IAutomationContext automationContext,
            IWindowFactory windowFactory, IAssetManager assetManager, INamedPipeServerStreamFactory pipeServerStreamFactory = null)
        {
            return new DesktopComposition(Settings, dispatcher, DataFolder, automationContext, windowFactory, assetManager,
                LoggingService, RecoveryService, pipeServerStreamFactory);
        }

        public void Dispose()
        {
            RecoveryService.Dispose();
        }
    }
}
