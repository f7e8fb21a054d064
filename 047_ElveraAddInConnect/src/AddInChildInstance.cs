/*
 * Connects one open Word document to the add-in. It builds the document's text extractor,
 * validator, root view model and sidebar binding, then keeps a spellchecking session and document
 * processor alive while the API, user profile, checking settings, protection state and reconnect
 * requests allow one. Session creation is a CombineLatest pipeline that rebuilds the session and
 * processor whenever an input changes. Each new processor gets document event subscriptions, and
 * SetupSessionChangeBehaviour disposes the previous set before enabling the new one. Two
 * idle-check streams periodically extract text, diff it against the previous extract, submit the
 * change to a background session and keep a running alert count. Shutdown runs once; it tears down
 * the current session, all subscriptions and the task pane, and signals the idle streams to
 * complete.
 */
namespace Elvera.AddIn.Connect{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reactive.Concurrency;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using System.Windows.Interop;
    using System.Windows.Threading;
    using Elvera.Api.Data;
    using Elvera.Api.Interfaces;
    using Elvera.AddIn.Connect.Integration;
    using Elvera.AddIn.Interfaces;
    using Elvera.AddIn.Interfaces.Diagnostics;
    using Elvera.AddIn.Model;
    using Elvera.AddIn.Model.DocumentStorage;
    using Elvera.AddIn.Settings;
    using Elvera.AddIn.UI.View.Sidebar;
    using Elvera.AddIn.UI.ViewModel;
    using Elvera.AddIn.Utils;
    using Elvera.Batteries;
    using Elvera.Logging;
    using Elvera.Tracking;
    using LanguageExt;
    using Microsoft.FSharp.Core;
    using Ninject;
    using NetOffice.WordApi;
    using ReactiveUI;
    using System.Reactive;
    using System.Reactive.Threading.Tasks;
    using System.Threading.Tasks;
    using static LanguageExt.Prelude;
    using R = System.Reactive;
    using Unit = System.Reactive.Unit;
    
    
    /// <summary>
    /// The add-in child instance (usually corresponds to a document).
    /// 
    /// The AddInChildInstance class is a factory for various document related objects which implement operations on the document, each in their own way:
    /// <list type="bullet">
    ///     <item><description><see cref="IDocumentTextExtractor" /> -- retrieves the full document text (in a platform-specific way right now).</description></item>
    ///     <item><description><see cref="IDocumentValidator" /> -- provide the information regarding document states (is it azure-protected? are there security limitations? etc)</description></item>
    /// </list>
    /// </summary>
    public class AddInChildInstance : IAddInChildInstance
    {
        /// <summary>
        /// Inside the constructor the log parameter shadows this field, so the constructor's own
        /// trace and debug calls go to the injected logger rather than this one.
        /// </summary>
        private readonly ILoggerEx log = Logging.GetLogger<AddInChildInstance>();

        /// <summary>
        /// Receives the sidebar control once one exists, from ConfigureSidebarDimensions or
        /// InitSidebar. Every document processor is handed this property at creation, so a
        /// processor built before the sidebar appears still sees it later.
        /// </summary>
        private readonly ObservableProperty<ISidebarDimensions> sidebarDimensions = new ObservableProperty<ISidebarDimensions>();
        /// <summary>
        /// Mirrors the ribbon's CheckingSettings through SetupCheckingSettingsChange. Its Genre and
        /// Goals are the two values that make SetupSessionCreation build a new session.
        /// </summary>
        private readonly ObservableProperty<ICheckingSettings> checkingSettings = new ObservableProperty<ICheckingSettings>();
        /// <summary>
        /// Three states: null means protection is not known yet, true means protected, false means
        /// not protected. It starts at null so that no session or idle check starts until the
        /// validator reports. It is fed from the validator and can also be forced to true by an
        /// idle check tick.
        /// </summary>
        private readonly BehaviorSubject<bool?> isAzureProtectedCheckSubject = new BehaviorSubject<bool?>(null);
        /// <summary>
        /// Emits true exactly once, in Shutdown. Both idle-check streams complete through TakeUntil
        /// on its first true value.
        /// </summary>
        private readonly BehaviorSubject<bool> signalShuttingDown = new BehaviorSubject<bool>(false);

        private readonly NetOffice.WordApi.Document document;
        private readonly CompositeDisposable subscriptions;

        /// <summary>
        /// Stays true until WordDocumentUtils reports a successful write of the tracking ids into
        /// document storage. After that, both the before-save handler and Shutdown stop writing.
        /// </summary>
        private bool needToSaveNewSessionTracking = true;
        private readonly IDocumentStorage<DocumentTrackingSessionStorage> docTrackingSessionStorage;
        private readonly IMainThreadDispatcher dispatcher;
        private UIElement view;
        /// <summary>
        /// Holds the latest tuple from ConfigureDocumentEventSubscriptions: session, processor,
        /// that processor's event subscriptions and profile. Shutdown reads it to dispose whatever
        /// is current. It is null when no session exists.
        /// </summary>
        private Tuple<IApiModel, IDocumentProcessor, IDisposable, IUserProfile> sessionProcessorSubs;
        /// <summary>
        /// Set to true once, under shuttingDownSync. Dispatcher callbacks read it without the lock
        /// to skip UI work that was queued before shutdown began.
        /// </summary>
        private bool shuttingDown;

        /// <summary>
        /// Holds Word's DisplayPasteOptions value as it was the first time the options were read.
        /// It stays None until then, and it decides whether enabling may turn the option back on.
        /// </summary>
        private Option<bool> originalDisplayPasteOptions = None;

        /// <summary>
        /// Serializes the body of session and processor creation, which runs on a new thread for
        /// each attempt.
        /// </summary>
        private object sessionAndProcessorSync = new object();
        private object shuttingDownSync = new object();
        
        /// <summary>
        /// Creates AddInChildInstance.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="elveraTaskPane">The add-in task pane.</param>
        /// <param name="addInApplication">The parent add-in instance.</param>
        /// <param name="documentTextExtractorFactory">The document text extractor friend.</param>
        /// <param name="documentValidatorFactory">The document validator factory friend.</param>
        /// <param name="platformService">The platform service.</param>
        /// <param name="childInstanceEvents">Document events.</param>
        public AddInChildInstance(
            NetOffice.WordApi.Document document,
            IElveraTaskPane elveraTaskPane,
            IAddInApplication addInApplication,
            IFeaturesProvider featuresProvider,
            IPlatformService platformService,
            IChildInstanceEvents childInstanceEvents,
            ILoggerEx log,
            IEndpointsApiClient endpointsApi,
            TrackingClient trackingClient,
            IDocumentProcessorFactory documentProcessorFactory,
            IDocumentTextExtractorFactory documentTextExtractorFactory,
            IDocumentValidatorFactory documentValidatorFactory,
            IDocumentSpecificTrackingClient tracking,
            IDocumentStorage<DocumentTrackingSessionStorage> docTrackingSessionStorage,
            IOfficeWindow officeWindow,
            [Ninject.Named("dispatcherScheduler")] IScheduler dispatcherScheduler,
            IDialogService dialogService,
            IMainThreadDispatcher dispatcher,
            IDiagnosticHelper diagnosticHelper,
            ISettingsViewModel settingsViewModel,
            IUserSettings userSettings,
            IEmotionUrlBuilder emotionUrlBuilder,
            IInteractionWindows interactionWindows,
            IDocumentProofitStorageFactory documentProofitStorageFactory)
        {
            // These two dependencies are only checked for null here and then passed to
            // RootViewModel.
            Guard.ArgumentNotNull(featuresProvider, nameof(featuresProvider));
            Guard.ArgumentNotNull(emotionUrlBuilder, nameof(emotionUrlBuilder));

            this.document = Guard.CheckIfNull(document, nameof(document));
            this.docTrackingSessionStorage = Guard.CheckIfNull(docTrackingSessionStorage, nameof(docTrackingSessionStorage));

            this.dispatcher = Guard.CheckIfNull(dispatcher, nameof(dispatcher));
            this.OfficeWindow = Guard.CheckIfNull(officeWindow, nameof(officeWindow));

            this.DocumentTracking = Guard.CheckIfNull(tracking, nameof(tracking));
            // The DocumentId below is built from this tracking client's docID, so the tracking
            // client must be assigned first.
            this.DocumentTracking.TrackNewDocumentOpened();

            using (log.DebugTraceMethod())
            {
                this.DocumentId = Api.Data.DocumentId.NewDocumentId(this.DocumentTracking.docID);

                // DEPENDENCIES
                this.DocumentTextExtractor = documentTextExtractorFactory.CreateDocumentTextExtractor(document);

                // The validator is chosen per host application type as well as per document.
                this.DocumentValidator = documentValidatorFactory.CreateDocumentValidator(document, addInApplication.HostApplication.ApplicationType);

                // FIELDS/PROPERTIES
                this.TaskPane = elveraTaskPane;

                this.IsAzureProtectedCheck = this.isAzureProtectedCheckSubject.AsProperty();

                // Links SetupWebSocketReconnection, which pushes reconnect requests, to
                // SetupSessionCreation, which consumes them. It is created first because session
                // creation is wired up before RootViewModel exists, while the reconnect source
                // needs RootViewModel.
                var newWebSocketConnection = new Subject<Unit>();

                // Creation bails out while the protection state is still null. That state is first
                // fed only after RootViewModel is assigned, by the idle checks or by
                // SetupAzureProtectionConfiguration at the end of this constructor, so the
                // creation lambda's use of RootViewModel comes after it is set.
                var sessionAndProcessor = this.SetupSessionCreation(addInApplication, userSettings, newWebSocketConnection, documentProcessorFactory);

                this.DocumentProcessor = ObserveDocumentProcessor(sessionAndProcessor);

                // The cast gives null when the task pane has no SidebarControl yet. In that case
                // ConfigureSidebarDimensions does nothing, and InitSidebar creates the control
                // later.
                var view = this.TaskPane.GetSidebarUi() as SidebarControl;

                this.view = view;
                
                log.Debug("Creating RootViewModel...");

                var documentProofitStorage = documentProofitStorageFactory.CreateDocumentProofitStorage(document);

                this.RootViewModel = new RootViewModel(
                    addInApplication,
                    this,
                    featuresProvider,
                    elveraTaskPane,
                    platformService,
                    endpointsApi,
                    trackingClient,
                    this.DocumentTracking,
                    dispatcherScheduler,
                    dialogService,
                    diagnosticHelper,
                    settingsViewModel,
                    emotionUrlBuilder,
                    interactionWindows.ElveraTour,
                    interactionWindows.SignIn,
                    interactionWindows.UnifiedSignIn,
                    interactionWindows.ToneDetector,
                    interactionWindows.MultipleDisplaysSettings,
                    documentProofitStorage);

                // This binding and the idle checks below both read RootViewModel, so they must
                // follow its construction.
                this.ConfigureSidebarDimensions(view);

                var freeReportAndIndicator = this.ConfigureIdleTextChecking(addInApplication);

                this.FreeReportTextCheck = freeReportAndIndicator.Item1;
                this.EnableButtonBadgeTextCheck = freeReportAndIndicator.Item2;

                // Each new session and processor pair gets its own document event subscriptions
                // here; SetupSessionChangeBehaviour then consumes the resulting stream.
                var newDocProcessor = this.ConfigureDocumentEventSubscriptions(sessionAndProcessor, childInstanceEvents);

                // Shutdown disposes all of these together. CompositeDisposable disposes items in
                // the order they were added, so the behaviour subscriptions end before the
                // subjects and properties they listen to.
                this.subscriptions = new CompositeDisposable()
                {
                    this.SetupSessionChangeBehaviour(newDocProcessor, addInApplication, userSettings),
                    this.SetupCheckingSettingsChange(),
                    this.SetupWebSocketReconnection(newWebSocketConnection),
                    this.SetupAzureProtectionConfiguration(),
                    newWebSocketConnection,
                    newDocProcessor,
                    this.DocumentProcessor,
                    this.IsAzureProtectedCheck,
                    sessionAndProcessor
                };
            }
        }

        public IRootViewModel RootViewModel { get; }

        /// <inheritdoc />
        public IElveraTaskPane TaskPane { get; }

        /// <summary>
        /// Document text extractor object.
        /// Use it to get document text knowing its length in advance.
        /// </summary>
        public IDocumentTextExtractor DocumentTextExtractor { get; }

        /// <summary>
        /// Document validator object.
        /// Use it to learn the document state (for example, whether it is azure-protected).
        /// </summary>
        public IDocumentValidator DocumentValidator { get; }

        /// <summary>
        /// Document processor.
        /// 
        /// Coordinates requests to document structure.  There is no guarantee this will return the same instance of `IDocumentProcessor` every time you retrieve it, so oo-make sure you don't store references in other component that you plan to reuse (for example, GetSpellcheckingErrors commands).
        /// You may check if this is a new document processor and reset your state if needed.
        /// </summary>
        public IObservableProperty<IDocumentProcessor> DocumentProcessor { get; }

        /// <summary>
        /// Result of the idle check that starts immediately, reads up to 32000 characters and runs
        /// whenever API, profile and protection state allow it.
        /// </summary>
        public IObservable<Api.Data.FreeReportCheckResult> FreeReportTextCheck { get; }

        /// <summary>
        /// Result of the idle check that starts 30 seconds after its inputs allow it, reads only
        /// 1500 characters, and additionally requires AllowBackgroundChecking to be true.
        /// </summary>
        public IObservable<Api.Data.FreeReportCheckResult> EnableButtonBadgeTextCheck { get; }

        public IObservableProperty<ICheckingSettings> CheckingSettings
        {
            get
            {
                return this.checkingSettings;
            }
        }

        public IOfficeWindow OfficeWindow { get; }

        /// <inheritdoc />
        public IObservableProperty<bool?> IsAzureProtectedCheck { get; }

        /// <inheritdoc />
        public IDocumentSpecificTrackingClient DocumentTracking { get; }

        /// <summary>
        /// Used both for the main spellchecking session and for each background idle-check session.
        /// </summary>
        private DocumentId DocumentId { get; }

        /// <inheritdoc />
        public void DisableConflictingOfficeFunctions()
        {
            // Turns off Word's own spelling and grammar squiggles and its paste options popup
            // while the add-in checks the document; EnableConflictingOfficeFunctions restores
            // them.
            this.SwitchWordCheckerHighlight(false);
            this.TrySetOriginalDisplayPasteOptions(false);
        }

        /// <inheritdoc />
        public void EnableConflictingOfficeFunctions()
        {
            this.SwitchWordCheckerHighlight(true);
            this.TrySetOriginalDisplayPasteOptions(true);
        }

        /// <summary>
        /// Watch out, this setting change is asynchronous.
        /// Monitor <c>DocumentTextExtractor.DocumentSaved</c> events to learn when this setting actually changes.
        /// </summary>
        private void SwitchWordCheckerHighlight(bool enable)
        {
            try
            {
                this.log.Debug($"Toggling native text checking settings. Enabled = {enable}");

                document.ShowSpellingErrors = enable;
                document.ShowGrammaticalErrors = enable;
                // The Application wrapper obtained from the document is disposed after use.
                // ScreenRefresh redraws the window so that the changed squiggle settings show up.
                using (var app = document.Application)
                {
                    app.ScreenRefresh();
                }
            }
            catch (Exception e)
            {
                // A failure is only logged, and the caller continues as if the switch had
                // succeeded.
                this.log.DebugException("Failed to change native spelling/grammatical error checking", e);
            }
        }
       
        /// <summary>
        /// Runs through the dispatcher's WithMainThreadFallback. Disabling turns the option off
        /// only if it is on. Enabling turns it back on only if it is off and it was on when first
        /// captured. For example, with an original value of true: disable sets false, and enable
        /// then sees false with an original of true and sets true. With an original value of false,
        /// enable leaves it false.
        /// </summary>
        private void TrySetOriginalDisplayPasteOptions(bool shouldBeEnabled)
        {
            try
            {
                dispatcher.WithMainThreadFallback(() => {
                    this.log.Info("Setting OriginalDisplayPasteOptions to false...");
                    var options = document.Application.GetOptionsSafe();

                    if (options != null)
                    {
                        // The original is captured only on the first read, so after the add-in has
                        // switched the option off, that false is not mistaken for the user's own
                        // setting.
                        if (this.originalDisplayPasteOptions.IsNone)
                        {
                            this.originalDisplayPasteOptions = Some(options.DisplayPasteOptions);
                        }

                        if (options.DisplayPasteOptions)
                        {
                            if (!shouldBeEnabled)
                            {
                                this.log.Info("OriginalDisplayPasteOptions is true, set to false...");
                                options.DisplayPasteOptions = false;
                            }
                        }
                        else 
                        {
                            originalDisplayPasteOptions.Do(wasEnabled =>
                            {
                                if (wasEnabled && shouldBeEnabled)
                                {
                                    this.log.Info("OriginalDisplayPasteOptions wast true, returning back to true...");
                                    options.DisplayPasteOptions = true;
                                }
                                else
                                {
                                    this.log.Info("OriginalDisplayPasteOptions is false, do not change it");
                                }
                            });
                        }
                    }
                    else
                    {
                        this.log.Warn("Word options is null");   
                    }

                    return R.Unit.Default;
                });
            }
            catch (Exception e)
            {
                this.log.ErrorException("Cannot change OriginalDisplayPasteOptions", e);
            }
        }
        /// <summary>
        /// Binds a sidebar control that already existed before this instance to this RootViewModel.
        /// It is queued asynchronously at Normal priority and skipped if shutdown has started by
        /// the time it runs.
        /// </summary>
        private void ConfigureSidebarDimensions(SidebarControl cachedSidebarControl)
        {
            if (cachedSidebarControl != null)
            {
                this.dispatcher.BeginInvoke(DispatcherPriority.Normal, () =>
                {
                    if (!this.shuttingDown)
                    {
                        cachedSidebarControl.RootViewModel = this.RootViewModel;
                        cachedSidebarControl.DataContext = this.RootViewModel;
                        this.sidebarDimensions.Set(cachedSidebarControl);
                    }
                    else
                    {
                        this.log.Debug("Sidebar dimensions configuration skipped. Child instance is shutting down.");
                    }

                    return R.Unit.Default;
                });
            }
        }

        /// <summary>
        /// Maps each Option to its processor, or to null for None, so consumers see a null
        /// processor whenever no session exists. The property also starts at null.
        /// </summary>
        private static IObservableProperty<IDocumentProcessor> ObserveDocumentProcessor(
            IObservable<Option<(IApiModel session, IDocumentProcessor processor, IUserProfile)>> sessionAndProcessor)
        {
            return sessionAndProcessor.Select(maybeSnP => maybeSnP.Map(x => x.processor).IfNoneUnsafe(default(IDocumentProcessor))).AsProperty(defaultValue: null);
        }

        /// <summary>
        /// For each Some, subscribes the new processor to document events inside the projection and
        /// records the resulting tuple in sessionProcessorSubs. None becomes a null tuple, so
        /// sessionProcessorSubs is cleared as well.
        /// </summary>
        private IObservableProperty<Tuple<IApiModel, IDocumentProcessor, IDisposable, IUserProfile>> ConfigureDocumentEventSubscriptions(IObservable<Option<(IApiModel, IDocumentProcessor, IUserProfile)>> sessionAndProcessor, IChildInstanceEvents childInstanceEvents)
        {
            return sessionAndProcessor
                .Select(maybeSnP => maybeSnP.Map(x => System.Tuple.Create(x.Item1, x.Item2, this.SubscribeToDocumentEvents(childInstanceEvents, x.Item2), x.Item3)).IfNoneUnsafe((Tuple<IApiModel, IDocumentProcessor, IDisposable, IUserProfile>)null))
                .Do(t => this.sessionProcessorSubs = t)
                .AsProperty(defaultValue: null);
        }

        private (IObservable<FreeReportCheckResult> freeReport, IObservable<FreeReportCheckResult> indicator) ConfigureIdleTextChecking(
            IAddInApplication addInApplication)
        {
            // The free report check starts at once and repeats every 120 seconds. It ignores texts
            // shorter than 50 characters and reads at most 32000.
            var freeReportTextCheck = this.CreateIdleTextCheckObservable(
                addInApplication,
                recheckIntervalSec: 120,
                firstCheckDelaySec: 0,
                textLengthLimit: 32000,
                minTextLength: 50);

            // The indicator check waits 30 seconds, reads at most 1500 characters, and is switched
            // off whenever AllowBackgroundChecking in settings turns false.
            var indicatorTextCheck = this.CreateIdleTextCheckObservable(
                addInApplication,
                recheckIntervalSec: 120,
                firstCheckDelaySec: 30,
                textLengthLimit: 1500,
                minTextLength: 50,
                this.RootViewModel.SettingsViewModel.WhenAny(svm => svm.AllowBackgroundChecking, v => v.GetValue()));

            return (freeReportTextCheck, indicatorTextCheck);
        }

        /// <summary>
        /// Session creation writes personalized settings back into the ribbon, and they return
        /// here. Because genre and goals pass through DistinctUntilChanged in SetupSessionCreation,
        /// a new session is built only when one of those two actually changes.
        /// </summary>
        private IDisposable SetupCheckingSettingsChange()
        {
            return this.RootViewModel.RibbonViewModel.WhenAny(x => x.CheckingSettings, x => x.Value).Subscribe(x => this.checkingSettings.Set(x));
        }

        /// <summary>
        /// Scan is used as an old/new pair. The session pipeline starts with None, which arrives
        /// here as null and becomes the unseeded Scan's first value, so every real tuple after it
        /// reaches the lambda together with its predecessor.
        /// </summary>
        private IDisposable SetupSessionChangeBehaviour(IObservable<Tuple<IApiModel, IDocumentProcessor, IDisposable, IUserProfile>> sessionAndProcessorSubscribed, IAddInApplication addInApplication, IUserSettings userSettings)
        {
            return sessionAndProcessorSubscribed
                .Scan((old, @new) =>
                {
                    // Diposes and cleans old stuff.
                    if (old != null)
                    {
                        // The old pair is torn down before the new processor is enabled: event
                        // subscriptions first, then the processor's ShutDown, then the session's
                        // Dispose.
                        this.DisposeSessionAndDocChecker(old.Item1, old.Item2, old.Item3);
                    }

                    // New session and new document processor replace the old ones.
                    if (@new != null)
                    {
                        var newDocProcessor = @new.Item2;

                        // The new processor is enabled only when the document is known to be
                        // unprotected. Null or true leaves it idle.
                        if (this.RootViewModel.RibbonViewModel != null && this.isAzureProtectedCheckSubject.Value == false)
                        {
                            this.EnableSticky(addInApplication, userSettings);
                            if (this.RootViewModel.RibbonViewModel.CheckingEnabled)
                            {
                                this.log.Debug("Checking is enabled. Enable new document processor.");
                                // ContinueWith runs whether or not EnableProcessing succeeded, so
                                // the open-document metric is finished in either case.
                                newDocProcessor.EnableProcessing().ContinueWith(_ =>
                                {
                                    this.log.Debug("New document processor is enabled: OK!");
                                    this.DocumentTracking.Metrics.OpenDocumentMetrics.Finish();
                                });
                            }
                        }
                    }
                    else
                    {
                        this.log.Debug("New document processor is null -- ignoring.");
                    }

                    return @new;
                })
                .Subscribe();
        }

        /// <summary>
        /// Follows the ReconnectCommand of the current ConnectionStatus. Switch drops the old
        /// command whenever the status object changes, and a null status yields an empty stream.
        /// Each command result pushes one Unit into the subject on the default scheduler, where
        /// session creation samples it.
        /// </summary>
        private IDisposable SetupWebSocketReconnection(Subject<Unit> webSocketReconnect)
        {
            return this.RootViewModel
                .WhenAny(x => x.ConnectionStatus, x => x.Value?.ReconnectCommand ?? Observable.Empty<Object>())
                .Switch()
                .ObserveOn(DefaultScheduler.Instance)
                .Subscribe(_ => webSocketReconnect.OnNext(Unit.Default));
        }

        /// <summary>
        /// Forwards only Some values from the validator, and only when they differ from the current
        /// state, so repeated reports do not re-trigger session creation.
        /// </summary>
        private IDisposable SetupAzureProtectionConfiguration()
        {
            var validatorSubs = this.DocumentValidator.DocumentIsAzureProtected.Subscribe(option =>
            {
                option.IfSome(isAzureProtected =>
                {
                    if (isAzureProtected != this.isAzureProtectedCheckSubject.Value)
                    {
                        this.log.Debug($"Setting IsAzureProtectedCheck = {isAzureProtected}");
                        this.isAzureProtectedCheckSubject.OnNext(isAzureProtected);
                    }
                });
            });

            // Any value other than false disables checking. A null state passes false as the
            // command parameter and a protected document passes true.
            var disableCheck = this.IsAzureProtectedCheck.Where(x => x != false).Subscribe(isAzureProtected =>
            {
                this.log.Debug($"DisableChecking. isAzureProtected = {isAzureProtected}");
                this.RootViewModel?.RibbonViewModel?.DisableChecking.Execute(isAzureProtected == true).Subscribe();
            });

            return new CompositeDisposable
            {
                disableCheck,
                validatorSubs
            };
        }

        /// <summary>
        /// Rebuilds the session and processor whenever the API, profile, genre, goals, protection
        /// state or a sampled reconnect changes. The result is None until a session can be built.
        /// </summary>
        private IObservableProperty<Option<(IApiModel, IDocumentProcessor, IUserProfile)>> SetupSessionCreation(
            IAddInApplication addInApplication,
            IUserSettings userSettings,
            IObservable<Unit> webSocketReconnect,
            IDocumentProcessorFactory documentProcessorFactory)
        {
            // Null settings are filtered out, so CombineLatest waits until the ribbon has supplied
            // settings. Identical genre or goals values do not re-fire it.
            var genreObs = this.checkingSettings.Where(x => x != null).Select(x => x.Genre).DistinctUntilChanged();
            var goalsObs = this.checkingSettings.Where(x => x != null).Select(x => x.Goals).DistinctUntilChanged();
            
            var sessionAndProcessor = addInApplication.SpellcheckingApi
                .CombineLatest(
                    addInApplication.UserProfile,
                    genreObs,
                    goalsObs,
                    this.IsAzureProtectedCheck,
                    webSocketReconnect.Sample(TimeSpan.FromSeconds(1)).Select(_ => (int)DateTime.Now.Millisecond).StartWith(-1),
                    (api, userProfile, genre, goals, isAzureProtected, webSocketInt) =>
                    {
                        this.log.Debug(
                            $"SessionCreation. " +
                            $"api != null: '{api != null}'. " +
                            $"UserProfileData != null: '{userProfile?.UserProfileData != null}'. " +
                            $"genre = {genre}. " +
                            $"goals = {goals}. " +
                            $"isAzureProtected? = '{isAzureProtected}'. " +
                            $"webSocketInt = {webSocketInt}");

                        // The selector returns an inner observable. The Switch further down
                        // unsubscribes the previous inner one when inputs change, so only the
                        // result for the latest inputs is emitted. The DateTime.Now.Millisecond
                        // value in the reconnect input changes the combined tuple on each sampled
                        // reconnect, and StartWith(-1) lets CombineLatest fire before any
                        // reconnect happens.
                        return Observable.Return(Unit.Default)
                            .ObserveOn(NewThreadScheduler.Default)
                            .Select(_ =>
                            {
                                // Each attempt runs on its own new thread, and this lock keeps two
                                // attempts from creating sessions at the same time.
                                lock (this.sessionAndProcessorSync)
                                {
                                    if (isAzureProtected == null)
                                    {
                                        this.log.Debug("The value of isAzureProtected is not initialized yet -- not creating document processor.");
                                        return None;
                                    }

                                    if (isAzureProtected == true)
                                    {
                                        this.log.Debug("The document is azure protected -- not creating document processor.");
                                        return None;
                                    }

                                    // Sticky enabling is attempted before the subscription checks,
                                    // so it applies even when no session is created.
                                    this.EnableSticky(addInApplication, userSettings);

                                    if (api != null && userProfile?.UserProfileData != null)
                                    {
                                        // A session is created only for users with an active
                                        // subscription or a freemium account who are not claimed
                                        // users. For example, IsFreemium true with IsClaimedUser
                                        // false creates one, while IsClaimedUser true falls
                                        // through to None.
                                        if (userProfile.UserProfileData.HasActiveSubscription || userProfile.UserProfileData.IsFreemium)
                                        {
                                            if (!userProfile.UserProfileData.IsClaimedUser)
                                            {
                                                var checkingSettingsForTypeOfUser =
                                                    Model.UserTypeSpecificComputer.UserTypeSpecificCheckingSettingsFactory.Create(
                                                        userProfile,
                                                        addInApplication.HostApplication.ApplicationType);

                                                // The user-type-specific settings are applied to the
                                                // ribbon's current settings and written back. That
                                                // write flows into checkingSettings through
                                                // SetupCheckingSettingsChange.
                                                var personalizedSettings = checkingSettingsForTypeOfUser.PersonalizeSettings(
                                                    this.RootViewModel.RibbonViewModel.CheckingSettings);

                                                this.RootViewModel.RibbonViewModel.CheckingSettings = personalizedSettings;

                                                // The session gets the goals filtered through the
                                                // user-type-specific rules, not the raw goals from
                                                // the ribbon.
                                                var session = api.CreateApiModel(this.DocumentId, checkingSettingsForTypeOfUser.GetGoals(goals));

                                                var docProcessor = documentProcessorFactory.CreateDocumentProcessor(
                                                    session,
                                                    checkingSettingsForTypeOfUser,
                                                    this.sidebarDimensions,
                                                    personalizedSettings);

                                                return Some((session, docProcessor, userProfile));
                                            }
                                        }

                                        this.EnableSticky(addInApplication, userSettings);
                                    }

                                    return None;
                                }
                            })
                            .ObserveOn(Scheduler.Immediate)
                            .Do(_ => { }, exc => this.log.Debug("Failed to update document processor and spellchecking session: " + exc.Message))
                            .Retry(5)
                            .Catch<Option<(IApiModel, IDocumentProcessor, IUserProfile)>, Exception>(exc =>
                            {
                                this.log.DebugException("Failed to update document processor and spellchecking session", exc);
                                return Observable.Return(Option<(IApiModel, IDocumentProcessor, IUserProfile)>.None);
                            });
                    })
                .Switch()
                .StartWith(None);

            // Consumers see None before the first creation result arrives.
            return sessionAndProcessor.AsProperty(defaultValue: None);
        }

        /// <summary>
        /// Builds one idle-check stream. Each time its inputs change, the previous inner sequence
        /// is dropped and its background session closed. The final result is null whenever checking
        /// is not allowed or a step fails.
        /// </summary>
        private IObservable<FreeReportCheckResult> CreateIdleTextCheckObservable(
            IAddInApplication addInApplication,
            int recheckIntervalSec,
            int firstCheckDelaySec,
            int textLengthLimit,
            int minTextLength,
            IObservable<bool> allowChecking = null)
        {
            // After the Switch, results are converted to FreeReportCheckResult, the stream ends
            // when shutdown is signalled, and it is shared through a BehaviorSubject that starts
            // at null. Every subscriber therefore gets the latest value at once and shares a
            // single underlying subscription while any subscriber remains.
            return Observable.CombineLatest(
                    addInApplication.SpellcheckingApi,
                    addInApplication.UserProfile,
                    IsAzureProtectedCheck,
                    allowChecking ?? Observable.Return(true),
                    (api, up, isProtected, allowValue) =>
                {
                    // A missing API or profile emits a single null, which clears the result
                    // instead of leaving an old count visible.
                    if (api == null || up == null)
                    {
                        return Observable.Return<Tuple<FSharpOption<double>, int>>(null);
                    }

                    if (!allowValue)
                    {
                        this.log.Debug($"Skip idle check because of user settings...");
                        return Observable.Return<Tuple<FSharpOption<double>, int>>(null);
                    }

                    // Null and true both skip, so no idle check runs until the document is known
                    // to be unprotected.
                    if (isProtected != false)
                    {
                        this.log.Debug($"Skip idle check because of protected document...");
                        return Observable.Return<Tuple<FSharpOption<double>, int>>(null);
                    }

                    // Using ties the background session's lifetime to this inner subscription. It
                    // is disposed when Switch moves to new inputs or the stream ends.
                    // DelaySubscription postpones opening it by firstCheckDelaySec, and
                    // StartWith(0L) makes the first tick fire as soon as the delay ends.
                    return Observable
                        .Using(
                            () =>
                            {
                                this.log.Debug("Opening CAPI session for idle check");
                                return api.StartBackgroundSpellcheckingSession(this.DocumentId);
                            },
                            sess =>
                                Observable.Interval(TimeSpan.FromSeconds(recheckIntervalSec)).StartWith(0L)
                                .SelectMany(async _ =>
                                {
                                    this.log.Debug($"Initiating idle check...");

                                    // The validator is re-read on every tick, and None counts as
                                    // protected. Pushing true into the state re-fires the
                                    // CombineLatest above, whose Switch then drops this sequence
                                    // and closes its session. It also makes
                                    // SetupAzureProtectionConfiguration disable checking.
                                    if (DocumentValidator.DocumentIsAzureProtected.Value.IfNone(true))
                                    {
                                        this.isAzureProtectedCheckSubject.OnNext(true);
                                        this.log.Debug($"Skip idle check because of protected document...");
                                        return null;
                                    }

                                    try
                                    {
                                        // At most textLengthLimit characters are read. Extraction
                                        // failures yield null for this tick instead of ending the
                                        // stream.
                                        return await DocumentTextExtractor
                                            .GetDocumentText(textLengthLimit,  this.OfficeWindow.GetCensoredTextSearchType());
                                    }
                                    catch (Exception exc)
                                    {
                                        log.WarnException("Couldn't extract document text", exc);
                                        return null;
                                    }
                                })
                                .DistinctUntilChanged()
                                .SkipWhile(x => x == null || x.Length < minTextLength)
                                .StartWith((string)null)
                                .Buffer(2, 1)
                                .SelectMany(x =>
                                {
                                    // Upstream, DistinctUntilChanged drops ticks whose text did
                                    // not change. SkipWhile ignores results until the first text
                                    // of at least minTextLength; after that, short or null texts
                                    // pass through. StartWith(null) plus Buffer(2,1) then yields
                                    // pairs of previous and current text. For texts A and B the
                                    // buffers are [null,A] and [A,B], so the first diff is against
                                    // empty text. Shorter buffers can only appear when the source
                                    // ends.
                                    string oldText = null;
                                    string newText = null;

                                    var list = x.ToArray();

                                    switch (list.Length)
                                    {
                                        case 0:
                                            oldText = newText = null;
                                            break;
                                        case 1:
                                            oldText = null;
                                            newText = list[0];
                                            break;
                                        case 2:
                                            oldText = list[0];
                                            newText = list[1];
                                            break;
                                        default:
                                            this.log.Error("Buffer problem, length = {0}", list.Length);
                                            oldText = null;
                                            newText = null;
                                            break;
                                    }

                                    // A later text that is short or null still reaches this point,
                                    // because SkipWhile stops filtering after its first pass.
                                    if (newText == null || newText.Length < minTextLength)
                                    {
                                        this.log.Debug($"Text is null or too short -- aborting");
                                        return Observable.Return<CapiTextOperation>(null);
                                    }

                                    return
                                        Observable.FromAsync(() =>
                                        {
                                            // The diff is computed on a task thread, starting at
                                            // offset 0, with a missing old text treated as empty.
                                            // A failure yields null instead of an error.
                                            return System.Threading.Tasks.Task.Factory.StartNew(() =>
                                                CapiTextOperation.CreateComparing(0, oldText ?? string.Empty, newText));
                                        })
                                        .Catch<CapiTextOperation, Exception>(exc =>
                                        {
                                            this.log.WarnException("Failed to calculate diff", exc);
                                            return Observable.Return<CapiTextOperation>(null);
                                        });
                                })
                                .SelectMany(async diff =>
                                {
                                    // A null or empty diff skips submission and emits null, which
                                    // resets the running total in the Scan below.
                                    if (diff == null || diff.Item.Length == 0)
                                    {
                                        this.log.Debug($"Diff is null or empty.");
                                        return null;
                                    }
                                    else
                                    {
                                        this.log.Debug($"Text change detected -- submitting");

                                        try
                                        {
                                            // The service reports the alerts this text removes apart from the submit's result.
                                            var removedAlertsSeen = new System.Collections.Generic.List<Removed>();
                                            // The service reports removed alerts as separate
                                            // messages, so they are collected while the submit
                                            // runs. The lock guards against those messages
                                            // arriving on other threads.
                                            var removedSubscription = sess.UnboundMessages.AlertRemoved.Subscribe(r => { lock (removedAlertsSeen) removedAlertsSeen.Add(r); });
                                            var submitResult = await sess.SubmitOT(new[] { diff }).StartAsTask();

                                            // Collecting Alerts into an array waits for that
                                            // stream to complete; its length is the number of new
                                            // alerts.
                                            var newAlerts = (await submitResult.Alerts.ToArray().ToTask()).Length;
                                            var finished = await submitResult.Finished;
                                            removedSubscription.Dispose();
                                            var removedAlerts = removedAlertsSeen.Count;
                                            var score = finished.Score;

                                            // Tracks the total length of inserted text. For
                                            // example, inserts of "abc" and "de" are tracked as 5.
                                            this.DocumentTracking.TrackIdleTextChecked(diff.Item.Where(x => x is CapiTextTransformAction.Insert).Select(x => ((CapiTextTransformAction.Insert)x).text.Length).Sum());

                                            log.Debug("Idle check complete: {0} new alerts, {1} removed alerts.", newAlerts, removedAlerts);

                                            // The net change is new minus removed alerts, for
                                            // example 3 new and 1 removed gives 2. The Scan below
                                            // adds it to the running total, clamped at zero, and
                                            // keeps the latest score. For example, a total of 4
                                            // followed by a net of -6 gives 0, and a following net
                                            // of 2 gives 2. A null result resets the total, and
                                            // the next result starts fresh.
                                            return System.Tuple.Create(score, newAlerts - removedAlerts);
                                        }
                                        catch (Exception exc)
                                        {
                                            log.WarnException("Failed to submit text for checking", exc);
                                            return null;
                                        }
                                    }
                                })
                                .Scan((o, n) => (o != null && n != null) ? System.Tuple.Create(n.Item1, Math.Max(0, o.Item2 + n.Item2)) : n)
                                .Do(x => this.log.Debug("Current idle check status: {0} alerts", (x != null) ? x.Item2.ToString(CultureInfo.InvariantCulture) : "null")))
                        .DelaySubscription(TimeSpan.FromSeconds(firstCheckDelaySec));
                })
                .Switch()
                .Select(x => x == null ? null : new FreeReportCheckResult(x.Item1, x.Item2))
                .TakeUntil(this.signalShuttingDown.FirstAsync(x => x))
                .Multicast(new BehaviorSubject<FreeReportCheckResult>(null))
                .RefCount()
                .Catch<FreeReportCheckResult, Exception>(ex =>
                {
                    // An error anywhere ends the shared stream; subscribers then receive a single
                    // null.
                    this.log.WarnException("FreeReportTextCheck was broken", ex);
                    return Observable.Return<FreeReportCheckResult>(null);
                });
        }

        /// <summary>
        /// Initializes <c>sidebar</c> -- creates by default, even if to be hidden.
        /// </summary>
        public void InitSidebar()
        {
            log.Debug("InitSidebar. Creating SidebarControl...");
            this.DocumentTracking.Metrics.OpenDocumentMetrics.InitSideBar();
            // The control is created only when none was obtained from the task pane and
            // InitSidebar has not already created one. Invoke runs synchronously on the UI thread,
            // and creation is abandoned if shutdown has started.
            if (this.view == null)
            {
                var measure = this.DocumentTracking.Metrics.InitSidebarControl().Start();
                this.dispatcher.Invoke(() =>
                {
                    if (shuttingDown)
                    {
                        log.Debug("InitSidebar cancel. Model is disposed.");
                        return R.Unit.Default;
                    }

                    var sidebarControl = new SidebarControl(this.RootViewModel, () => measure.Measure());

                    this.view = sidebarControl;
                    this.TaskPane.SetSidebarUi(sidebarControl);
                    // Publishing the new control lets the current document processor, which holds
                    // this property, see the sidebar.
                    this.sidebarDimensions.Set(sidebarControl);
                    return R.Unit.Default;
                });
            }
            else
            {
                log.Debug("InitSidebar cancel. Already initialized.");
            }

            this.DocumentTracking.Metrics.OpenDocumentMetrics.InitSideBarEnd();
        }
        
        /// <summary>
        /// Event subscriptions for one processor. They are disposed when that processor is replaced
        /// or at shutdown, so no event reaches a processor that has been shut down.
        /// </summary>
        private IDisposable SubscribeToDocumentEvents(IChildInstanceEvents childInstanceEvents, IDocumentProcessor docProcessor)
        {
            return new CompositeDisposable
            {
                childInstanceEvents.BeforeDocumentPrinted.ObserveOn(Scheduler.Immediate).Select(_ =>
                {
                    // Printing is tracked as a save. The handler disables ribbon checking and then
                    // blocks until the processor has disabled processing.
                    this.DocumentTracking.TrackDocumentSaved();
                    this.log.Debug("DisableChecking. BeforeDocumentPrinted");
                    this.RootViewModel.RibbonViewModel.DisableChecking.Execute(null).Subscribe();
                    docProcessor.DisableProcessing().Wait();
                    return R.Unit.Default;
                }).Subscribe(),

                childInstanceEvents.BeforeDocumentSaved.ObserveOn(Scheduler.Immediate).Select(_ =>
                {
                    this.DocumentTracking.TrackDocumentSaved();
                    if (this.needToSaveNewSessionTracking)
                    {
                        // The flag is cleared only when the write reports success, so a failed
                        // write is attempted again on the next save and at shutdown.
                        this.needToSaveNewSessionTracking = !WordDocumentUtils.SaveDocumentTrackingSessionStorage(this.document, this.docTrackingSessionStorage, this.DocumentTracking.docID, this.DocumentTracking.docSessionID);
                    }
                    return R.Unit.Default;
                }).Subscribe(),

                childInstanceEvents.WindowSelectionChanged.ObserveOn(Scheduler.Immediate).Subscribe(sel =>
                {
                    docProcessor.OnDocumentSelectionChanged(sel);
                }),

                childInstanceEvents.WindowSizeChanged.ObserveOn(Scheduler.Immediate).Subscribe(x =>
                {
                    var window = x.Item2;
                    // Item2 is the window whose position and size are forwarded to the processor.
                    docProcessor.OnWindowSizeChanged(window.Left, window.Top, window.Width, window.Height);
                })
            };
        }

        /// <summary>
        /// Turns checking on without a user action when IsSticky holds.
        /// </summary>
        private void EnableSticky(IAddInApplication addInApplication, IUserSettings userSettings)
        {
           if (IsSticky(addInApplication, userSettings))
           {
               this.log.Debug("EnableChecking. StickyEnable");
               this.RootViewModel.RibbonViewModel.EnableChecking.Execute(null).Subscribe();
           }
        }

        private bool IsSticky(IAddInApplication addInApplication, IUserSettings userSettings)
        {
           // All six conditions must hold. For example, when checking is already enabled this
           // returns false, so EnableChecking is not executed again.
           return
               this.RootViewModel != null &&
               this.RootViewModel.RibbonViewModel != null &&
               userSettings.IsStickyEnableButton &&
               userSettings.GetHostSpecific(addInApplication).IsCheckingEnabledByUser &&
               !this.RootViewModel.RibbonViewModel.CheckingEnabled &&
               !this.RootViewModel.SettingsViewModel.DisableAutoFeatures;
        }

        public void Shutdown()
        {
            using (this.log.DebugTraceMethod())
            {
                // The lock makes only the first caller proceed; later calls return immediately.
                lock (this.shuttingDownSync)
                {
                    if (this.shuttingDown)
                    {
                        this.log.Debug("Already shut(ting) down, ignoring this call.");
                        return;
                    }

                    this.shuttingDown = true;
                }

                this.DocumentTracking.TrackDocumentClose();

                // Session-finished tracking and the storage write happen only when the processor
                // status has a model state and that state is not Offline.
                var isExistCreateSpellCheckSession = this.RootViewModel?.PaidModeViewModel?.DocumentProcessorStatus?.ModelState.HasValue == true;
                if (isExistCreateSpellCheckSession)
                {
                    var isOffline = this.RootViewModel.PaidModeViewModel.DocumentProcessorStatus.ModelState.Value == SpellcheckingModelState.Offline;
                    if (!isOffline)
                    {
                        this.DocumentTracking.TrackDocumentSessionFinished();

                        try
                        {
                            // Tracking ids are written only when the document has unsaved changes
                            // and no earlier write has succeeded. Failures are logged and do not
                            // stop the shutdown.
                            var wasSaved = this.document.Saved;
                            
                            this.log.Info($"Shutdown, document saved = {wasSaved}");

                            if (!wasSaved && this.needToSaveNewSessionTracking)
                            {
                                WordDocumentUtils.SaveDocumentTrackingSessionStorage(
                                    this.document,
                                    this.docTrackingSessionStorage,
                                    this.DocumentTracking.docID,
                                    this.DocumentTracking.docSessionID);
                            }
                        }
                        catch (Exception e)
                        {
                            this.log.WarnException("Shutdown, cant SaveDocumentTrackingSessionStorage.", e);
                        }
                    }
                }

                // The view model is disposed before the session and processor it observes are torn
                // down.
                this.RootViewModel?.Dispose();

                // Whatever session, processor and subscriptions are current at this moment are
                // released here; each part may be null when no session exists.
                var session = this.sessionProcessorSubs?.Item1;
                var docProcessor = this.sessionProcessorSubs?.Item2;
                var docSubs = this.sessionProcessorSubs?.Item3;

                this.DisposeSessionAndDocChecker(session, docProcessor, docSubs);

                // Undo all own subscriptions.
                this.subscriptions.Dispose();

                // Tell the world we are shutting down.
                this.signalShuttingDown.OnNext(true);
                // The OnNext must come before Dispose, because the idle streams end on its first
                // true value.
                this.signalShuttingDown.Dispose();

                this.DocumentTextExtractor.Dispose();

                this.DocumentValidator.Dispose();

                // Runs synchronously on the UI thread. An inline Outlook window only hides the
                // pane, while other windows close it. Only TaskPaneCloseException is caught and
                // logged.
                dispatcher.Invoke(() =>
                {
                    try
                    {
                        if (this.OfficeWindow.IsOutlookInline)
                        {
                            this.TaskPane.HideIfVisible();
                        }
                        else
                        {
                            this.TaskPane.Close();
                        }
                    }
                    catch (TaskPaneCloseException taskPaneCloseException)
                    {
                        this.log.WarnException("Couldn't close task pane", taskPaneCloseException);
                    }

                    return R.Unit.Default;
                });
            }
        }

        /// <summary>
        /// The order matters: events are unsubscribed first so nothing reaches the processor after
        /// its ShutDown, and the session is disposed last. Null arguments are skipped.
        /// </summary>
        private void DisposeSessionAndDocChecker(IApiModel session, IDocumentProcessor docProcessor, IDisposable docSubs)
        {
            this.log.Debug("Unsubscribing from document events...");
            docSubs?.Dispose();

            this.log.Debug("Shutting down old DocProcessor...");
            docProcessor?.ShutDown();

            this.log.Debug("Destroying session...");
            session?.Dispose();
        }
    }
}
