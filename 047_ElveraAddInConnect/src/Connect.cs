/*
 * Startup and shared state for an Office add-in that can run in Word or Outlook, ready for the
 * ribbon. StartInitialization configures logging on a pool thread. It then chains two branches off
 * that task: host detection followed by ribbon XML rendering, and the main Initialize, which runs
 * alongside host detection rather than after it. The Lazy fields let services and the WPF
 * application be built on first use, not during load. Ribbon refreshes are pushed through a
 * subject onto the captured main-thread dispatcher. They take effect only once both volatile
 * readiness flags are set.
 */
#region Using Directives

using Extensibility;
using Elvera.AddIn.Connect.Configuration;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.UI;
using Elvera.AddIn.UI.View;
using Elvera.AddIn.UI.View.Helpers;
using Elvera.AddIn.UI.View.Ribbon;
using Elvera.AddIn.UI.View.ViewsNew;
using Elvera.AddIn.UI.View.ViewsNew.ToneDetector;
using Elvera.AddIn.Utils;
using Elvera.Logging;
using Elvera.Logging.NLogImpl;
using Elvera.Tracking;
using NLog;
using Ninject;
using NetOffice.OfficeApi;
using NetOffice.OutlookApi;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

#endregion

namespace Elvera.AddIn.Connect
{

    #region Type: Connect

    /// <summary>The object for implementing an Add-in.</summary>
    [Guid("2AD206F1-152C-4F9D-A24E-6F93FE7A4AFC")]
    [ProgId("ElveraAddIn.Connect")]
    public partial class Connect : IDTExtensibility2, IRibbonExtensibility, ICustomTaskPaneConsumer, IDocumentEventsHandler
    {

        private const int MinSupportedOutlookMajorVersion = 12;              // Office 2007
        private const int MinSupportedWordMajorVersion = 12;                 // Office 2007

        private static readonly Version AddInVersion = new Version("6.8.263");
        #region Members

        private static ICrashDumpTarget crashDumpLog;
        /// <summary>
        /// Starts as a null logger so that log calls made before InitializeLogging replaces it do
        /// nothing instead of throwing.
        /// </summary>
        private static ILoggerEx log = new Elvera.Logging.NullLogger();
        /// <summary>
        /// Assigned inside Initialize; until then the Instance property throws.
        /// </summary>
        private static Connect instance;

        private Lazy<IAddInApplication> addInApplication;
        private Lazy<ISettingsViewModel> settingsViewModel;
        private Lazy<IDialogService> dialogService;
        private Lazy<App> wpfApp;
        private Lazy<TrackingClient> tracking;
        private Lazy<RibbonIconHelper> ribbonIconHelper;
        private IKernel kernel;
        private DiagnosticHelper diagnosticHelper;
        private UnhandledExceptionHandler unhandledExceptionHandler;
        private HostApplicationEvents hostApplicationEvents;
        private IOfficeApplicationInfo connectedApp;
        private Dispatcher dispatcher;
        private object addInInstance;
        private NetOffice.WordApi.Application word;
        private NetOffice.OutlookApi.Application outlook;
        private ICTPFactory taskPaneFactory;

        /// <summary>
        /// Volatile because the ribbon-invalidation subscriber reads these on the dispatcher thread
        /// while other threads set them.
        /// </summary>
        private volatile bool ribbonInitialized;
        private volatile bool startupComplete;
        private volatile bool readyToInvalidate;
        private Exception disableReason;

        private string crashLogId;

        // UI 
        private WindowPopUpWrapper<SignInWindow> signInWindow;
        private WindowPopUpWrapper<UnifiedSignInWindow> unifiedSignInWindow;
        private WindowPopUpWrapper<SocialSigninWindow> socialSignin;
        private WindowPopUpWrapper<WelcomeWindow> welcomeWindow;
        private WindowPopUpWrapper<SettingsWindowNew> settingsWindow;
        private WindowPopUpWrapper<ProxySettingsWindowNew> proxySettingsWindow;
        private WindowPopUpWrapper<GoalsWindow> goalsWindow;
        private WindowPopUpWrapper<SupportWindowNew> supportWindow;
        private WindowPopUpWrapper<ProofitMainWindow> proofitWindow;
        private WindowPopUpWrapper<ProofitAgainWindow> proofitAgainWindow;
        private WindowPopUpWrapper<ProofitReadyStatusWindow> proofitReadyStatusWindow;
        private WindowPopUpWrapper<MutedAlertsWindow> mutedAlertsWindow;
        private WindowPopUpWrapper<MutedAlertsZeroStateWindow> mutedAlertsZeroStateWindow;
        private WindowPopUpWrapper<ToneDetectorWindow> toneDetectorWindow;
        private WindowPopUpWrapper<AboutWindowNew> aboutWindow;
        private WindowPopUpWrapper<ElveraTourWindow> elveraTourWindow;
        private WindowPopUpWrapper<PopupMessageWindow> popupMessageWindow;
        private WindowPopUpWrapper<MultipleDisplaysSettingsWindow> multipleDisplaysSettingsWindow;

        /// <summary>
        /// Static, so one apartment is created per process and shared by every Connect instance;
        /// ConfigureWpfApartment only creates it when it is still null.
        /// </summary>
        private static WpfApartment WpfApartment;

        private object applicationInternal;
        private object addInInstInternal;
        private ext_ConnectMode connectModeInternal;

        private Task mainInitializationTask;
        private Task basicLoggingInitializationTask;
        private Task hostAppInitializationTask;
        private Task<Dictionary<XmlRibbonType, string>> ribbonConfigInitializationTask;

        #endregion

        #region Ribbon

        /// <summary>
        /// A new GUID with its hyphens stripped (32 hex digits) is appended, so each load of the
        /// type gets a distinct tab id; being static readonly, it is computed once.
        /// </summary>
        private static readonly string ElveraRibbonTabId = "ElveraTab" + Guid.NewGuid().ToString().Replace("-", string.Empty);

        private IRibbonUI ribbonComponent;

        private Lazy<XmlRibbonConfiguration<Connect>> ribbonConfiguration;
        private Lazy<XmlRibbonDictionary> xmlRibbon;
        private Dictionary<XmlRibbonType, string> ribbonXmlDictionary;
        private PointF ribbonIconDpi;

        /// <summary>
        /// Any thread may push a signal here; the subscription set up in
        /// InitializeRibbonInfrastructure moves it onto the main dispatcher.
        /// </summary>
        private Subject<Unit> ribbonInvalidation;

        private _Explorer outlookExplorerReplacedObject;
        private Explorer outlookExplorer;

        #region Properties

        private static Connect Instance
        {
            get { return instance ?? throw new InvalidOperationException("Connect instance is not initialized."); }
        }

        private bool IsInitialized
        {
            // Both the ribbon load and startup must have finished; either flag alone is not enough
            // to allow invalidation.
            get { return ribbonInitialized && startupComplete; }
        }

        private IAddInApplication AddInApplication
        {
            // The null-conditional makes this return null until the Lazy is assigned, whereas
            // Tracking, DialogService, RibbonIconHelper and WpfApp throw NullReferenceException if
            // read that early.
            get { return addInApplication?.Value; }
        }

        private ISettingsViewModel SettingsViewModel
        {
            get { return settingsViewModel?.Value; }
        }

        private IKernel Kernel
        {
            get { return kernel; }
        }

        private TrackingClient Tracking
        {
            get { return tracking.Value; }
        }

        private IDialogService DialogService
        {
            get { return dialogService.Value; }
        }

        private RibbonIconHelper RibbonIconHelper
        {
            get { return ribbonIconHelper.Value; }
        }

        private bool IsWordConnected
        {
            // False until host detection has stored an application, and stays false if detection
            // returned null.
            get { return connectedApp?.IsWord ?? false; }
        }

        private bool IsOutlookConnected
        {
            get { return connectedApp?.IsOutlook ?? false; }
        }

        private App WpfApp
        {
            get { return wpfApp.Value; }
        }

        private ICTPFactory TaskPaneFactory
        {
            get { return taskPaneFactory ?? throw new InvalidOperationException("TaskPaneFactory is not initialized."); }
        }

        #endregion

        #endregion

        #region Initialization

        private void InitializeLogging()
        {
            // The culture is fixed to en-US before logging is configured from the current
            // AppSettings level, enable flag and path.
            SetDefaultCulture(new CultureInfo("en-US"));
            NLogSetup.ConfigureLogging(AppSettings.Current.LogLevel, AppSettings.Current.EnableLogs, AppSettings.Current.LogsPath);
            Logging.Logging.Init(new DefaultLogManager(name => new NLogLogger(LogManager.GetLogger(name))));
            crashDumpLog = NLogSetup.CreateCrashDumpTarget();
            log = Logging.Logging.GetLogger<Connect>();
            // The separator line marks where this session's entries begin in the log.
            log.Debug("//////////////////////////////////////////////////////////////////");
        }

        private static App CreateWpfApp()
        {
            using (log.DebugTraceMethod())
            {
                // Check if WPF application already exists in this AppDomain
                var existingApp = System.Windows.Application.Current;
                App wpfApp = null;

                if (existingApp == null)
                {
                    log.Debug("Creating WPF application.");
                    // Create and initialize WPF application
                    wpfApp = new App();
                    wpfApp.InitializeComponent(); // Create and pre-init resources dictionary

                }
                else
                {
                    log.Debug("WPF application is already created.");
                    wpfApp = (App)existingApp;
                }

                // OnExplicitShutdown keeps the application alive when its last window closes, so
                // pop-up windows can be opened and closed repeatedly.
                wpfApp.ShutdownMode = ShutdownMode.OnExplicitShutdown;

                return wpfApp;
            }
        }

        private static void ConfigureLoggingTargets(Lazy<TrackingClient> tracking)
        {
            // The lambdas capture the Lazy, not its value, so the tracking client is only created
            // when a log event reaches these targets; a null value skips the call.
            NLogSetup.CreateSumoTarget(data => tracking.Value?.DocCheckerLog(data));
            NLogSetup.CreateMetricsSumoTarget((message, data) => tracking.Value?.LatencyMetricsLog(message, data));
        }

        private void StartInitialization()
        {
            // Continuations are created without options, so each one runs whether or not the step
            // before it faulted. They are skipped only if the shutdown token is cancelled before
            // they start.
            basicLoggingInitializationTask = Task.Run(InitializeLogging);
            hostAppInitializationTask = basicLoggingInitializationTask
                .ContinueWith(_ => InitializeConnectedApp(), shutdownCancellation.Token);

            ribbonConfigInitializationTask = hostAppInitializationTask
                .ContinueWith(_ => BuildRibbonXml(), shutdownCancellation.Token);

            // Captures (or creates) the dispatcher of the thread calling StartInitialization. That
            // thread must therefore be the host's main thread, because ribbon signals are later
            // observed on it.
            dispatcher = Dispatcher.CurrentDispatcher;

            // Reads the dispatcher field when the continuation runs; the continuation is created
            // only after the field is assigned above.
            mainInitializationTask = basicLoggingInitializationTask
                .ContinueWith(_ => Initialize(dispatcher), shutdownCancellation.Token);
        }

        private void InitializeConnectedApp()
        {
            using (log.DebugTraceMethod())
            {
                TryAndHaltOnError(() =>
                {
                    // A null result means the host is not one this add-in supports; the add-in is
                    // then disabled with an exception carrying that null.
                    connectedApp = DetectOfficeApplication(applicationInternal);
                    hostApplicationEvents = new HostApplicationEvents();

                    if (connectedApp != null)
                    {
                        // Publishes the detected host through the events object so that
                        // subscribers learn which application is connected.
                        hostApplicationEvents.HostProperty.Set(connectedApp);
                    }
                    else
                    {
                        DisableAddIn(new HostApplicationNotSupportedException(connectedApp));
                    }
                }, showDialog: false);
            }
        }

        private Dictionary<XmlRibbonType, string> BuildRibbonXml()
        {
            using (log.DebugTraceMethod())
            {
                // Both ribbon variants are rendered up front from the same parsed ribbon. The task
                // result is a map keyed by Word document and Outlook explorer.
                InitRibbonConfiguration();

                var xml = xmlRibbon.Value;
                return new Dictionary<XmlRibbonType, string>
                {
                    { XmlRibbonType.WordDocument, RenderXmlRibbon(XmlRibbonType.WordDocument, xml) },
                    { XmlRibbonType.OutlookExplorer, RenderXmlRibbon(XmlRibbonType.OutlookExplorer, xml) },
                };
            }
        }

        private void Initialize(Dispatcher mainThreadDispatcher)
        {
            // Stops early if the add-in has already been disabled, for example after an
            // unsupported host was detected.
            if(IgnoreIfDisabled())
                return;

            using (log.DebugTraceMethod("", true))
            {
                TryAndHaltOnError(() =>
                {
                    log.Debug("ConnectMode = " + connectModeInternal);

                    // Ribbon infrastructure is set up before the instance is published, so the
                    // invalidation subject exists once other code can reach Instance.
                    InitializeRibbonInfrastructure(mainThreadDispatcher);

                    instance = this;

                    this.addInInstance = addInInstInternal;
                    // Unhandled exceptions halt the add-in without showing a dialog, matching the
                    // other initialization steps.
                    unhandledExceptionHandler = new UnhandledExceptionHandler(e =>
                    {
                        Halt(e, showDialog: false);
                    });

                    ConfigureWpfApartment(unhandledExceptionHandler);
                    kernel = CreateKernel(mainThreadDispatcher);
                    var dependencyRoots = InitializeDependencyRoots(kernel);
                    // Logging targets are wired last, after the kernel has produced the dependency
                    // roots they need.
                    ConfigureLoggingTargets(dependencyRoots);
                }, showDialog: false);
            }
        }

        private void ConfigureWpfApartment(UnhandledExceptionHandler exceptionHandler)
        {
            // The WPF application is built lazily, on first use of WpfApp, and registered with the
            // exception handler as it is created.
            wpfApp = new Lazy<App>(() =>
            {
                var wpfApp = CreateWpfApp();

                exceptionHandler.RegisterWpfApplication(wpfApp);

                wpfApp.ShutdownMode = ShutdownMode.OnExplicitShutdown;

                return wpfApp;
            });

            if (WpfApartment == null)
            {
                WpfApartment = new WpfApartment();
            }
        }

        private void InitializeRibbonInfrastructure(Dispatcher mainThreadDispatcher)
        {
            // The desktop DPI is queried once here and stored for scaling ribbon icons.
            ribbonIconDpi = WinApiStatics.QueryDesktopDpi();

            ribbonInvalidation = new Subject<Unit>();
            ribbonInvalidation
                .ObserveOn(mainThreadDispatcher)
                .Subscribe(_ =>
                {
                    // Signals that arrive before initialization completes are dropped, not queued;
                    // readyToInvalidate is set before the refresh is requested.
                    if (IsInitialized)
                    {
                        readyToInvalidate = true;
                        InvalidateRibbon();
                    }
                });
        }

        #region Properties

        /// <summary>
        /// Starts timing when the type's static fields are initialized, giving the elapsed time of
        /// the add-in load.
        /// </summary>
        private static readonly Stopwatch AddinLoadWatch = Stopwatch.StartNew();

        /// <summary>
        /// Stays null until the completion time is recorded.
        /// </summary>
        private DateTime?onConnectedCompleteDateTime;

        #endregion

        #endregion
    }

    #endregion
}
