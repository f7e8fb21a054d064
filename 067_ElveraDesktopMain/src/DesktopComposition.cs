using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Elvera.Common.Abstractions;
using Elvera.Common.Parallel.Tasks;
using Elvera.Desktop.Attachment.Interop;
using Elvera.Desktop.Experimentation.Framework;
using Elvera.Desktop.Features;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Main.BugReporting;
using Elvera.Desktop.Main.Controllers;
using Elvera.Desktop.Main.Settings;
using Elvera.Desktop.Services.AppUpdater;
using Elvera.Desktop.Services.BackendEnvironment;
using Elvera.Desktop.Services.Logging;
using Elvera.Services.Auth;
using Elvera.Services.Auth.Data;
using Elvera.Services.Common.Interfaces;
using Elvera.Services.IxtaVia;
using Elvera.Services.OAuth2;
using Elvera.Tracking;
using Elvera.Tracking.Gnar;
using Elvera.Utils;
using Elvera.Utils.Dispatching;
using Elvera.Utils.Pipes;

namespace Elvera.Desktop.Main
{
    /// <summary>
    /// The desktop app's composition: it creates the services with their settings and the
    /// controllers over them, and starts them. The program makes one over the UI thread's
    /// dispatcher; nothing here needs a window until a controller shows one.
    /// </summary>
    public sealed class DesktopComposition : IDisposable
    {
        private const string Origin = "https://desktop.elvera.app";

        public DesktopComposition(DesktopSettings settings, IDispatcher dispatcher, string dataFolder)
        {
            Settings = settings;
            SettingsProvider = new DesktopSettingsProvider(settings, dataFolder);
            Dispatcher = dispatcher;
            TaskRunner = new TaskRunner();
            DateTimeProvider = new DateTimeProvider();
            LoggingService = new LoggingService(Path.Combine(dataFolder, "Logs"));
            InfoStorage = new InfoStorage();
            HttpClient = new HttpClient();

            GnarClient = new GnarClient(
                GnarClientEnvironment.createForNewInstance(ContainerId.deriveFromString(settings.ContainerId), "desktop",
                    settings.ClientVersion, false),
                GnarConfig.FromBaseUrl(new Uri(settings.GnarUrl), Origin));
            var gnar = new WinExtensionGnarClient(GnarClient);
            BusinessMetricTracker = new BusinessMetricTracker(gnar);
            var authMetrics = new AuthMetricTracker(gnar);

            var bramemexTokens = new BramemexTokenManager(SettingsProvider, authMetrics);
            var history = new AuthHistoryTracker();
            var authSession = new AuthSession(SettingsProvider, new AuthHttpClientBuilder(), HttpClient, authMetrics, authMetrics,
                history, TaskRunner, InfoStorage, bramemexTokens, DateTimeProvider, new NamedPipeServerStreamFactory());
            var oAuth2Service = new OAuth2AuthorizationService(SettingsProvider, HttpClient);
            var oAuth2Session = new OAuth2AuthSession(authMetrics, SettingsProvider, TaskRunner, InfoStorage,
                new OAuth2TokensManager(oAuth2Service, authMetrics), oAuth2Service, DateTimeProvider);
            AuthSession = new OAuth2FallbackSession(authMetrics, SettingsProvider, oAuth2Session, authSession, TaskRunner,
                InfoStorage, oAuth2Service, bramemexTokens, DateTimeProvider);
            AuthSession.IdentityChanged += history.OnIdentityChanged;
            AuthManager = new AuthManager(new AuthController(AuthSession));
            ElveraHttpClient = new ElveraHttpClient(HttpClient, AuthSession.CreateHttpRequestAuthorizer(true));

            Features = new FeatureAvailabilityProvider(settings.Features);
            LogCaptureController = new LogCaptureController(LoggingService, new ExperimentSettingsProvider(settings.Features),
                new DetailedSystemInformationService(new EnvironmentInformationProvider()),
                new UserInformationService(AuthManager), new CrashEventLogsService("Elvera.Desktop.exe", TimeSpan.FromDays(7)),
                new NativeInteropFactory(), SettingsProvider, SettingsProvider);
            TicketCreator = new TicketCreator(new GBApiClient(ElveraHttpClient, new Uri(new Uri(settings.ApiUrl), "gb/")));
            BugReportingController = new JiraBugReportingController(new WebHelper(settings.PreferredBrowser), SettingsProvider,
                new EnvironmentInformationProvider(), new BackendEnvironmentService(settings));
        }

        public DesktopSettings Settings { get; }

        public DesktopSettingsProvider SettingsProvider { get; }

        public IDispatcher Dispatcher { get; }

        public ITaskRunner TaskRunner { get; }

        public IDateTimeProvider DateTimeProvider { get; }

        public LoggingService LoggingService { get; }

        public IInfoStorage InfoStorage { get; }

        public HttpClient HttpClient { get; }

        public GnarClient GnarClient { get; }

        public BusinessMetricTracker BusinessMetricTracker { get; }

        public OAuth2FallbackSession AuthSession { get; }

        public AuthManager AuthManager { get; }

        public ElveraHttpClient ElveraHttpClient { get; }

        public FeatureAvailabilityProvider Features { get; }

        public IUpdaterService UpdaterService { get; private set; }

        internal LogCaptureController LogCaptureController { get; }

        public TicketCreator TicketCreator { get; }

        public IBugReportingController BugReportingController { get; }

        /// <summary>
        /// Opens the stored session (an anonymous one when none is stored), then starts the
        /// update checks.
        /// </summary>
        public async Task<AuthResult> StartAsync()
        {
            GlobalExceptionObserver.TrackExceptions(BusinessMetricTracker);
            var result = await AuthManager.StartAsync();
            if (!result.UserInfo.IsAnonymous)
            {
                LogCaptureController.OnElveraAccountLoggedIn();
            }

            if (SettingsProvider.CheckForUpdates)
            {
                UpdaterService = new UpdaterServiceSlim(SettingsProvider, new ListenerCollection<IAppUpdaterListener>(),
                    new ReleaseChannelConfiguration(null));
            }

            return result;
        }

        public void Dispose()
        {
            UpdaterService?.Dispose();
            LogCaptureController.Dispose();
            ((IGnarClient)GnarClient).Flush().Wait(TimeSpan.FromSeconds(2));
            GnarClient.Dispose();
        }
    }
}
