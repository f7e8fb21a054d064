using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Elvera.Common.Abstractions;
using Elvera.Common.Parallel;
using Elvera.Common.Parallel.Tasks;
using Elvera.Common.Reactive;
using Elvera.Domain.TextChecking.Storage;
using Elvera.Domain.TextChecking.TouchTypist;
using Elvera.Desktop.Attachment.EditField;
using Elvera.Desktop.Attachment.Focus;
using Elvera.Desktop.Attachment.Interop;
using Elvera.Desktop.Core.Accessibility;
using Elvera.Desktop.Core.Onboarding;
using Elvera.Desktop.LogsCollection.Services;
using Elvera.Desktop.Main.Controllers.ActiveButton;
using Elvera.Desktop.Main.Controllers.AssistantMode;
using Elvera.Desktop.Main.Controllers.Cheetah;
using Elvera.Desktop.Main.Controllers.Cheetah.VBarsConfiguration;
using Elvera.Desktop.Main.Domain.Cheetah;
using Elvera.Domain.Application.View.Cheetah;
using Elvera.Desktop.Core.InProductOnboarding;
using Elvera.Desktop.Main.Controllers.OverlayMode;
using Elvera.Desktop.Main.Controllers.TouchTypist;
using Elvera.Desktop.Main.Controllers.TouchTypist.Accessibility;
using Elvera.Desktop.Main.Controllers.TouchTypist.Providers;
using Elvera.Env.Audio.Playback;
using Elvera.Desktop.Main.Domain;
using Elvera.Desktop.Main.Domain.ToneDetector;
using Elvera.Desktop.Main.Feedback;
using Elvera.Desktop.Main.Highlights;
using Elvera.Desktop.Main.Premium;
using Elvera.Desktop.Main.Snippets;
using Elvera.Desktop.Main.UserInterface;
using Elvera.Desktop.Main.UserInterface.Assistant;
using Elvera.Desktop.Main.UserInterface.Assistant.ViewModels;
using Elvera.Desktop.Main.UserInterface.Fluid;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Desktop.Main.Utils;
using Elvera.Desktop.Main.UserInterface.Popup;
using Elvera.Branding;
using Elvera.Domain.Cheetah;
using Elvera.Desktop.UI.Onboarding.WebOnboarding;
using Elvera.Services.CoreApi.CheckingService;
using Elvera.Desktop.Services.CallbackPages;
using Elvera.Desktop.UI.Onboarding.Controller;
using Elvera.Desktop.UI.Onboarding.ViewModels;
using Elvera.Http;
using Elvera.Services.Felog.Metrics;
using Elvera.Tracking.Statsc;
using Elvera.Services.CoreApi.Session;
using Elvera.Services.Premium;
using Elvera.Services.Premium.ShowUpgradeCardStrategies;
using Elvera.UI.Classic.Premium;
using Elvera.UI.Common.Utils.Assets;
using Elvera.Utils.Automation.UIAutomation;
using Elvera.Utils.Disposable;
using Elvera.Env.Utils.Clipboards;
using Elvera.Desktop.Experimentation.Framework;
using Elvera.Desktop.Features;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Main.BugReporting;
using Elvera.Desktop.Main.Controllers;
using Elvera.Desktop.Main.Settings;
using Elvera.Desktop.Services.AppUpdater;
using Elvera.Desktop.Services.ApplicationRecovery;
using Elvera.Desktop.Services.BackendEnvironment;
using Elvera.Desktop.Services.DapiPropertiesProvider;
using Elvera.Desktop.Services.Logging;
using Elvera.Services.Auth;
using Elvera.Services.Auth.Data;
using Elvera.Services.Common.Interfaces;
using Elvera.Services.DataApi;
using Elvera.Services.IxtaVia;
using Elvera.Services.OAuth2;
using Elvera.Tracking;
using Elvera.Tracking.Gnar;
using Elvera.Utils;
using Elvera.Utils.Dispatching;
using Elvera.Utils.NativeWorkerThread;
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

        public DesktopComposition(DesktopSettings settings, IDispatcher dispatcher, string dataFolder,
            IAutomationContext automationContext, IWindowFactory windowFactory, IAssetManager assetManager,
            LoggingService loggingService = null, ApplicationRecoveryService recoveryService = null,
            INamedPipeServerStreamFactory pipeServerStreamFactory = null)
        {
            _automationContext = automationContext;
            _windowFactory = windowFactory;
            _webHelper = new WebHelper(settings.PreferredBrowser);
            Settings = settings;
            SettingsProvider = new DesktopSettingsProvider(settings, dataFolder);
            Dispatcher = dispatcher;
            TaskRunner = new TaskRunner();
            DateTimeProvider = new DateTimeProvider();
            LoggingService = loggingService ?? new LoggingService(Path.Combine(dataFolder, "Logs"));
            InfoStorage = new InfoStorage();
            HttpClient = new HttpClient();

            GnarClient = new GnarClient(
                GnarClientEnvironment.createForNewInstance(ContainerId.deriveFromString(settings.ContainerId), "desktop",
                    settings.ClientVersion, false),
                GnarConfig.FromBaseUrl(new Uri(settings.GnarUrl), Origin));
            var gnar = new WinExtensionGnarClient(GnarClient);
            _statsc = new StatscClient(settings.StatsUrl, new DefaultHttpClient(), TimeSpan.FromSeconds(5));
            _capiMetricTracker.InitializeMetricCollector(new MetricCollector(_statsc));
            BusinessMetricTracker = new BusinessMetricTracker(gnar);
            var authMetrics = new AuthMetricTracker(gnar);

            var bramemexTokens = new BramemexTokenManager(SettingsProvider, authMetrics);
            var history = new AuthHistoryTracker();
            var authSession = new AuthSession(SettingsProvider, new AuthHttpClientBuilder(), HttpClient, authMetrics, authMetrics,
                history, TaskRunner, InfoStorage, bramemexTokens, DateTimeProvider, pipeServerStreamFactory ?? new NamedPipeServerStreamFactory());
            var oAuth2Service = new OAuth2AuthorizationService(SettingsProvider, HttpClient);
            var oAuth2Session = new OAuth2AuthSession(authMetrics, SettingsProvider, TaskRunner, InfoStorage,
                new OAuth2TokensManager(oAuth2Service, authMetrics), oAuth2Service, DateTimeProvider);
            AuthSession = new OAuth2FallbackSession(authMetrics, SettingsProvider, oAuth2Session, authSession, TaskRunner,
                InfoStorage, oAuth2Service, bramemexTokens, DateTimeProvider);
            AuthSession.IdentityChanged += history.OnIdentityChanged;
            AuthManager = new AuthManager(new AuthController(AuthSession));
            AuthManager.IdentityChanged += (result, _) => gnar.Identify(result.UserInfo.IsAnonymous ? null : result.UserInfo.Id);
            ElveraHttpClient = new ElveraHttpClient(HttpClient, AuthSession.CreateHttpRequestAuthorizer(true));
            _checkingAuthorizer = AuthSession.CreateHttpRequestAuthorizer(false);
            AuthManager.IdentityChanged += (_, _) => RefreshCheckingCookiesAsync().DontAwait("checking cookies");

            Features = new FeatureAvailabilityProvider(settings.Features);
            // A sign-in's experiment settings are fetched with the signed-in session's own tokens.
            var experimentSettings = new ExperimentSettingsProvider(settings.Features, Features,
                new DapiClient(SettingsProvider, new ElveraHttpClient(HttpClient, authSession.CreateHttpRequestAuthorizer(false))));
            authSession.ExperimentSettingsUpdater = experimentSettings;
            AuthSession.ExperimentSettingsUpdater = experimentSettings;
            _touchTypistSettings = new TouchTypistSettings(settings, Features);
            _persistentStorage = new CommonPersistentStorageFactory(Path.Combine(dataFolder, "Storage"));
            _accessibilityMessageCreator = new AccessibilityMessageCreator(_keyboardShortcutProvider);
            // The crash observer restarts the app only while the feature switches allow it.
            recoveryService?.SetFeatureAvailabilityProvider(Features);
            LogCaptureController = new LogCaptureController(LoggingService, experimentSettings,
                new DetailedSystemInformationService(new EnvironmentInformationProvider()),
                new UserInformationService(AuthManager), new CrashEventLogsService("Elvera.Desktop.exe", TimeSpan.FromDays(7)),
                new NativeInteropFactory(), SettingsProvider, SettingsProvider);
            TicketCreator = new TicketCreator(new GBApiClient(ElveraHttpClient, new Uri(new Uri(settings.ApiUrl), "gb/")));
            BugReportingController = new JiraBugReportingController(_webHelper, SettingsProvider,
                new EnvironmentInformationProvider(), new BackendEnvironmentService(settings));
            FeedbackController = new FeedbackController(windowFactory.CreateIssueReporter(TicketCreator,
                new LogsCollector(Path.GetDirectoryName(LoggingService.LogFilePath), Path.Combine(dataFolder, "Reports")),
                Path.Combine(dataFolder, "Reports")));

            AssetManager = assetManager;
            var upgradeCardStrategy = new ShowUpgradeCardAggregatedStrategy(SettingsProvider, Features);
            PremiumManager = new PremiumManager(new PremiumController(upgradeCardStrategy, _webHelper), upgradeCardStrategy,
                new PremiumUpgradeCardProvider(), BusinessMetricTracker);
            AssistantModeProvider = new AssistantModeProvider(Features, new AssistantModeSettingsProvider(SettingsProvider));
            AssistantWindowViewModel = new AssistantWindowViewModel();
            WebOnboardingOperations = new WebOnboardingOperations(_webOnboardingCommunicator);
            DapiProperties = new DapiPropertiesProvider(new DapiClient(SettingsProvider, ElveraHttpClient), DateTimeProvider);
            VBarsConfiguration = new ManakinVBarsConfigurationProvider(Features);
            VBars = new CheetahVBarsController(dispatcher, VBarsConfiguration);
            _optionsViewModelProvider.OptionsViewModel.QuitClicked += () => QuitRequested?.Invoke();
            OverlayModeController = new OverlayModeController(new FocusTracker(automationContext, Process.GetCurrentProcess().Id),
                Attach, dispatcher, TaskRunner);
        }

        private readonly IAutomationContext _automationContext;
        private readonly IWindowFactory _windowFactory;
        private readonly WebHelper _webHelper;
        private readonly WebOnboardingCommunicator _webOnboardingCommunicator = new WebOnboardingCommunicator();
        private readonly CapiMetricTracker _capiMetricTracker = new CapiMetricTracker();
        private readonly StatscClient _statsc;
        private OnboardingController _onboarding;
        private MiniHubController _miniHub;
        private readonly OptionsViewModelProvider _optionsViewModelProvider = new OptionsViewModelProvider();
        private readonly IBrand _brand = new Brand();
        private IAssistantWindowBase _assistantWindow;
        private IHttpRequestAuthorizer _checkingAuthorizer;
        private CookieContainer _checkingCookies = new CookieContainer();
        private readonly IKeyboardShortcutProvider _keyboardShortcutProvider = new KeyboardShortcutProvider();
        private readonly IAudioPlayer _audioPlayer = new AudioPlayer();
        private readonly AccessibilityMessageCreator _accessibilityMessageCreator;
        private readonly TouchTypistSettings _touchTypistSettings;
        private readonly IObservableGlobals _observableGlobals = new ObservableGlobals();
        private readonly ICommonPersistentStorageFactory _persistentStorage;
        private readonly SnippetServiceProvider _snippetServices = new SnippetServiceProvider();
        private KeyboardHook _keyboardHook;

        /// <summary>
        /// The hotkeys the controllers add; the system-wide keyboard hook reports the presses.
        /// </summary>
        public HotkeyNotifier HotkeyNotifier { get; } = new HotkeyNotifier();

        public IFeedbackController FeedbackController { get; }

        /// <summary>
        /// The user chose Quit in the assistant's options menu; the program ends.
        /// </summary>
        public event Action QuitRequested;

        public IAssetManager AssetManager { get; }

        public IPremiumManager PremiumManager { get; }

        public IAssistantModeProvider AssistantModeProvider { get; }

        public AssistantWindowViewModel AssistantWindowViewModel { get; }

        public IWebOnboardingOperations WebOnboardingOperations { get; }

        public DapiPropertiesProvider DapiProperties { get; }

        /// <summary>
        /// The in-product onboarding tips over the user's properties; the program makes it
        /// (InProductOnboardingController, whose tips are WPF popups) before the start.
        /// </summary>
        public IInProductOnboardingManager InProductOnboarding { get; set; }

        internal OverlayModeController OverlayModeController { get; }

        /// <summary>
        /// Shows the attached field's sidelines where the feature switches, the application and the
        /// sign-in allow them.
        /// </summary>
        internal CheetahVBarsController VBars { get; }

        /// <summary>
        /// Where the sidelines show and their size, per application and domain: the experiment
        /// service's configuration for the signed-in user, read again when the switches change.
        /// </summary>
        internal ManakinVBarsConfigurationProvider VBarsConfiguration { get; }

        /// <summary>
        /// Makes what the app needs while it is attached to the focused field: the field's editing,
        /// its checking session and alerts, its overlay window and underlines. Runs on the UI thread.
        /// </summary>
        private FieldAttachment Attach(FocusedElement element)
        {
            var resources = new DisposeBag();
            var editField = new EditFieldController(element.Element, _automationContext);
            editField.Start();
            resources.Add(editField);
            var session = new CapiSessionWithBatching(new CapiSession(AuthManager.AuthController, SettingsProvider,
                _capiMetricTracker, _checkingCookies, TaskRunner, new CapiConnectionProvider()));
            var alerts = new Alerts.Alerts(editField, session);
            var checking = new ActiveCheckingContext(editField, session, alerts);
            resources.Add(checking);
            var fluidWindowViewModel = new FluidWindowViewModel();
            var highlights = new FieldHighlights(editField, alerts, fluidWindowViewModel, Dispatcher);
            resources.Add(highlights);
            var emotions = new EmotionController(checking, AssetManager, Dispatcher);
            resources.Add(emotions);
            var gButton = new ActiveGButtonController(alerts, emotions, Dispatcher);
            resources.Add(gButton);
            fluidWindowViewModel.ActiveGButtonViewModel = gButton.Context.ActiveGButtonViewModel;
            _snippetServices.RegisterCapiSession(session);
            var snippets = new SnippetManager(editField, session, _snippetServices);
            resources.Add(snippets);
            checking.SnippetsReceived += snippets.OnSnippetsReceived;
            var fluidWindow = _windowFactory.CreateFluidWindow(fluidWindowViewModel);
            fluidWindow.Show();
            resources.Add(Disposable.Create(() => Dispatcher.InvokeAsync(fluidWindow.Hide)));
            _assistantWindow ??= _windowFactory.CreateAssistantWindow(AssistantWindowViewModel);
            var touchTypist = CreateTouchTypist(fluidWindowViewModel);
            resources.Add(touchTypist);
            var touchTypistFacade = CreateTouchTypistFacade(element, editField, checking);
            resources.Add(touchTypistFacade);
            touchTypist.Instance.IfRight(controller => controller.Start(touchTypistFacade));
            var sidelinesFacade = new SidelinesFacade(session, editField);
            resources.Add(sidelinesFacade);
            var sidelines = new SidelinesController(sidelinesFacade);
            VBars.Start(sidelines, element.Info, AuthManager.AuthStatus);
            resources.Add(Disposable.Create(VBars.Stop));
            var cheetahService = new CheetahService(session, editField);
            var cheetah = new CheetahFacade(cheetahService, BusinessMetricTracker, BusinessMetricTracker);
            resources.Add(cheetah, cheetahService);
            var cheetahViewModels = new CheetahViewModelInitializer();
            cheetahViewModels.Initialize(cheetah, sidelines, touchTypistFacade);
            // The inline prompt card is the field's AI writing pin, placed at the field.
            var bounds = editField.Bounds;
            var cheetahPins = new CheetahInlineController(new CardPopupService(_windowFactory),
                new Elvera.Common.Data.Rect(bounds.X, bounds.Y, bounds.Width, bounds.Height));
            var context = new OverlayModeContext
            {
                ElementFocusInfo = element,
                EditFieldController = editField,
                ActiveCheckingContext = checking,
                Alerts = alerts,
                HighlightsProvider = highlights,
                Highlights = highlights,
                FluidWindowViewModel = fluidWindowViewModel,
                FluidWindow = fluidWindow,
                ActiveGButtonController = gButton,
                WindowFactory = _windowFactory,
                AssistantWindow = _assistantWindow,
                AssistantWindowViewModel = AssistantWindowViewModel,
                OptionsViewModelProvider = _optionsViewModelProvider,
                Dispatcher = Dispatcher,
                TaskRunner = TaskRunner,
                BusinessMetricTracker = BusinessMetricTracker,
                FeatureAvailabilityProvider = Features,
                AuthManager = AuthManager,
                PremiumManager = PremiumManager,
                WebOnboardingOperations = WebOnboardingOperations,
                InProductOnboardingManager = InProductOnboarding,
                CommonSettingsProvider = SettingsProvider,
                AssistantModeProvider = AssistantModeProvider,
                AssetManager = AssetManager,
                Clipboard = new Clipboard(),
                EmotionController = emotions,
                ToneDetectorViewModel = new DomainToneDetectorViewModel(emotions),
                AddressedSuggestionsCounter = new AppliedSuggestionCounter(),
                TextLengthProvider = new TextLengthProvider(checking),
                FeedbackController = FeedbackController,
                SnippetManager = snippets,
                OverlayModeSwitcher = OverlayModeController,
                TouchTypistController = touchTypist,
                SidelinesController = sidelines,
                CheetahControllersContext = new CheetahControllersContext(cheetahViewModels, cheetahPins),
                DialectViewModel = SettingsProvider,
                Brand = _brand,
            };
            checking.StartAsync().DontAwait("start checking");
            return new FieldAttachment(context, resources);
        }

        /// <summary>
        /// The field's touch typist; the older generation's controller is not built (its settings
        /// always pick the newer one).
        /// </summary>
        private EitherTouchTypistControllerFactory CreateTouchTypist(IFluidWindowViewModel fluidWindowViewModel) =>
            new EitherTouchTypistControllerFactory(() => throw new NotSupportedException("TouchTypistControllerOld is not built"),
                () => new TouchTypistController(Dispatcher, HotkeyNotifier, _keyboardShortcutProvider, new TouchTypistHintViewModel(),
                    fluidWindowViewModel, new TouchTypistControllerSettings(Features),
                    new AccessibilityExperienceProvider(_audioPlayer, new AccessibilityStateProvider(),
                        _windowFactory.CreateAccessibilityAnnouncementNotification(_audioPlayer), _touchTypistSettings,
                        _keyboardShortcutProvider, _accessibilityMessageCreator),
                    _windowFactory.CreateTwoStageReview(fluidWindowViewModel, _keyboardShortcutProvider, _accessibilityMessageCreator)),
                _touchTypistSettings);

        /// <summary>
        /// The field's touch typist over its checking session, following the text as the session
        /// sends it.
        /// </summary>
        private ITouchTypistFacade CreateTouchTypistFacade(FocusedElement element, EditFieldController editField,
            ActiveCheckingContext checking) =>
            new TouchTypistFacade(new EditFieldEditor(editField), element, new TouchTypistService(checking.Session, checking.TextChanges),
                new EditFieldRangesPatcher(), checking.TextChanges.AsDisposableProperty(checking.CurrentText), _observableGlobals,
                _persistentStorage, DateTimeProvider, TaskRunner, _touchTypistSettings);

        /// <summary>
        /// The checking service knows the user by the session's authorization, sent as cookies of
        /// its connection; they are renewed with each identity the session takes.
        /// </summary>
        private async Task RefreshCheckingCookiesAsync()
        {
            var capi = new Uri(Settings.CapiUrl);
            var address = new Uri("http://" + capi.Authority);
            var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, address);
            await _checkingAuthorizer.AddAuthHeaders(request);
            var cookies = new CookieContainer();
            foreach (var header in request.Headers)
            {
                cookies.Add(address, new Cookie(header.Key, Uri.EscapeDataString(string.Join(",", header.Value))));
            }

            _checkingCookies = cookies;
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
            await RefreshCheckingCookiesAsync();
            await DapiProperties.FetchAllAsync();
            if (!result.UserInfo.IsAnonymous)
            {
                LogCaptureController.OnElveraAccountLoggedIn();
            }

            if (SettingsProvider.CheckForUpdates)
            {
                UpdaterService = new UpdaterServiceSlim(SettingsProvider, new ListenerCollection<IAppUpdaterListener>(),
                    new ReleaseChannelConfiguration(null));
            }

            _keyboardHook = new KeyboardHook(new NamedWorkerThreadFactory(), HotkeyNotifier);
            Dispatcher.InvokeAsync(OverlayModeController.Start);
            Dispatcher.InvokeAsync(ShowOnboardingOrMiniHub);
            return result;
        }

        /// <summary>
        /// The first start shows the onboarding, once; a later one shows the MiniHub where the
        /// settings ask for it. Runs on the UI thread.
        /// </summary>
        private void ShowOnboardingOrMiniHub()
        {
            if (SettingsProvider.ShowOnboardingOnAppStart)
            {
                SettingsProvider.ShowOnboardingOnAppStart = false;
                _onboarding = new OnboardingController(Dispatcher, AuthManager, SettingsProvider, BusinessMetricTracker,
                    PremiumManager.PremiumController, new CallbackPagesService(_webHelper, new Uri(Settings.WebPagesUrl)),
                    _windowFactory.CreateOnboardingPresenter(_webHelper, SettingsProvider, _webOnboardingCommunicator, SettingsProvider),
                    WebOnboardingOperations, _webHelper, SettingsProvider, SettingsProvider, Features, TaskRunner);
                _onboarding.OnStart();
            }
            else if (SettingsProvider.ShowMiniHubOnAppStart)
            {
                _miniHub = new MiniHubController(_windowFactory.CreateMiniHubPresenter(),
                    new MiniHubViewModel(_webHelper, AuthManager, BusinessMetricTracker, SettingsProvider), BusinessMetricTracker);
                AuthManager.Listeners.SubscribeWithToken(_miniHub);
                _miniHub.ShowPresenter();
            }
        }

        public void Dispose()
        {
            _keyboardHook?.Dispose();
            OverlayModeController.Dispose();
            VBarsConfiguration.Dispose();
            _snippetServices.Dispose();
            UpdaterService?.Dispose();
            LogCaptureController.Dispose();
            _statsc.Dispose();
            ((IGnarClient)GnarClient).Flush().Wait(TimeSpan.FromSeconds(2));
            GnarClient.Dispose();
        }
    }
}
