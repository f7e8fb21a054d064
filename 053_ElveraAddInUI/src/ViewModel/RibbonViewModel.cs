/*
 * Backs the add-in's ribbon. It turns checking on and off for the current document and exposes
 * per-category alert counts, badge and menu states, and the commands the ribbon buttons bind to.
 * Most state arrives as observables from the child instance's document processor, the user profile
 * and the task pane. Each processor-driven pipeline switches to whichever processor is current, so
 * values follow the active document. EnableChecking and DisableChecking share a Busy flag, claimed
 * under a lock, and both hand task pane work to the dispatcher scheduler. Invalidated merges the
 * change sources into one redraw signal, and Dispose tears the subscriptions down once.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.ToneDetector;
using Elvera.AddIn.Model.Checking;
using Elvera.AddIn.UI.View;
using Elvera.AddIn.UI.View.Helpers;
using Elvera.Api.Data;
using Elvera.Api.Interfaces;
using Elvera.Batteries;
using Elvera.Logging;
using ReactiveUI;
using Resources_Localize = Elvera.AddIn.UI.Resources.Properties.Resources;

namespace Elvera.AddIn.UI.ViewModel
{
    public class RibbonViewModel : ReactiveObject, IRibbonViewModel
    {
        private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<RibbonViewModel>();

        private readonly IElveraTaskPane taskPane;
        private readonly IUserSettings userSettings;

        private readonly IDialogService dialogService;
        private readonly WindowPopUpWrapper<SignInWindow> signInWindow;
        private readonly WindowPopUpWrapper<UnifiedSignInWindow> unifiedSignInWindow;
        /// <summary>
        /// Guards only the check-and-set of Busy at the start of EnableChecking and
        /// DisableChecking, so two overlapping executions cannot both claim the flag; the reset in
        /// their finally blocks is a plain write.
        /// </summary>
        private readonly object busySync = new object();
        private readonly CompositeDisposable subscriptions;
        /// <summary>
        /// Serializes Dispose so the isDisposed transition from false to true happens once even if
        /// Dispose is entered from two threads.
        /// </summary>
        private readonly object disposeSync = new object();
        private readonly IAddInApplication addInApplication;
        private bool busy;
        /// <summary>
        /// Starts true until the binding in the constructor delivers its first combined value of
        /// CheckingEnabled and the document processor.
        /// </summary>
        private bool isChecksGroupEnabled = true;
        /// <summary>
        /// Read without the lock by EnableChecking, by its can-execute predicate and by the
        /// scheduled task pane step, so a disposed model stops showing the pane.
        /// </summary>
        private bool isDisposed;
        private readonly IFeaturesProvider featuresProvider;
        /// <summary>
        /// Replaced rather than mutated here: SetGoals, SetGenre and ToggleAllApps return settings
        /// that are assigned back, which raises the change that forwards them to the document
        /// processor.
        /// </summary>
        private ICheckingSettings checkingSettings;
        private ObservableAsPropertyHelper<int> contextualSpellingAlertCount;
        private ObservableAsPropertyHelper<int> grammarAlertCount;
        private ObservableAsPropertyHelper<int> plagiarismAlertCount;
        private ObservableAsPropertyHelper<int> punctuationAlertCount;
        private ObservableAsPropertyHelper<int> sentenceStructureAlertCount;
        private ObservableAsPropertyHelper<int> styleAlertCount;
        private ObservableAsPropertyHelper<int> advancedIssuesAlertCount;
        private ObservableAsPropertyHelper<int> vocabularyUseAlertCount;
        private ObservableAsPropertyHelper<int?> plagiarismPercent;
        private ObservableAsPropertyHelper<bool> showGreenCheckMarks;
        private bool checkingEnabled;
        /// <summary>
        /// This and the next field come from the same badgeText pipeline with deferred
        /// subscription, so each subscribes on its first read and runs its own five-second delay.
        /// </summary>
        private readonly ObservableAsPropertyHelper<bool> showEnableButtonErrorCounter;
        private readonly ObservableAsPropertyHelper<int> enableButtonErrorCount;
        private readonly ObservableAsPropertyHelper<bool> showIsProtectedBadge;
        private readonly ObservableAsPropertyHelper<bool> goalsEnabled;
        private readonly IEmotionUrlBuilder emotionUrlBuilder;
        private readonly ObservableAsPropertyHelper<bool> genreMenuEnabled;
        public Subject<bool> TrackChangesClicked { get; }
        public IDocumentSpecificTrackingClient Tracking { get; }
        public ReactiveCommand<FreemiumPopUpWindowType, FreemiumPopUpWindowType> FreemiumClicked { get; }
        public ReactiveCommand<Unit, Unit> HideFreemiumClicked { get; }
        public IDocumentProofitStorage DocumentProofitStorage { get; }

        public RibbonViewModel(IAddInApplication addInApplication,
            IAddInChildInstance addInChildInstance,
            IEndpointsApiClient endpointsApi,
            IUserSettings userSettings,
            ICheckingSettings initialCheckingSettings,
            ISettingsViewModel settingsViewModel,
            IFeaturesProvider featuresProvider,
            IDialogService dialogService,
            IScheduler dispatcherScheduler,
            IDocumentSpecificTrackingClient tracking,
            IElveraTaskPane taskPane,
            WindowPopUpWrapper<SignInWindow> signInWindow,
            WindowPopUpWrapper<UnifiedSignInWindow> unifiedSignInWindow,
            IDocumentProofitStorage documentProofitStorage,
            IPlatformService platformServices,
            IOutcomeAlertCounterViewModel outcomeAlertCounterViewModel,
            IEmotionUrlBuilder emotionUrlBuilder,
            IToneDetectorIconViewModel toneDetectorIconViewModel)
        {
            this.featuresProvider = featuresProvider.CheckIfNull(nameof(featuresProvider));
            this.emotionUrlBuilder = emotionUrlBuilder.CheckIfNull(nameof(emotionUrlBuilder));
            SettingsViewModel = settingsViewModel;
            CheckingSettings = initialCheckingSettings;
            this.taskPane = taskPane;
            this.userSettings = userSettings;
            this.addInApplication = addInApplication;
            AddInChildInstance = addInChildInstance;
            this.dialogService = dialogService;
            this.Tracking = tracking;
            this.signInWindow = signInWindow;
            this.unifiedSignInWindow = unifiedSignInWindow;
            DocumentProofitStorage = documentProofitStorage;
            OutcomeAlertCounter = outcomeAlertCounterViewModel;
            ToneDetectorIcon = toneDetectorIconViewModel;

            // Owned by this view model; Dispose disposes it after the subscriptions.
            ProofitViewModel = new ProofitViewModel(addInApplication,
                endpointsApi,
                tracking,
                addInChildInstance.DocumentTextExtractor,
                addInApplication.UserProfile,
                documentProofitStorage,
                dispatcherScheduler,
                platformServices);

            MutedAlertsViewModel = new MutedAlertsViewModel(
                addInChildInstance.DocumentProcessor,
                tracking);

            // Arguments run left to right, so InitCommandsForDocumentProcessor creates
            // EnableChecking and DisableChecking before the task pane subscription can execute
            // them. The second entry pairs each document processor with every CheckingSettings
            // value and switches to the newest processor. WhenAny emits the current value at once,
            // so a newly arrived processor receives the current settings immediately, and later
            // changes reach only the processor that is current then. A null processor is skipped
            // by the null-conditional call.
            var commonSubscriptions = new CompositeDisposable(
                InitCommandsForDocumentProcessor(
                    addInChildInstance.DocumentProcessor,
                    dispatcherScheduler),
                addInChildInstance.DocumentProcessor
                    .Select(x => this.WhenAny(y => y.CheckingSettings, y => Tuple.Create(x, y.GetValue())))
                    .Switch()
                    .Subscribe(x => { x.Item1?.OnCheckingSettingsChanged(x.Item2); }),
                taskPane.VisibilityChanged
                    .Select(
                        taskPaneVisibility =>
                        {
                            // Task pane visibility drives checking when the two disagree: hiding
                            // the pane while checking is on runs DisableChecking, and showing it
                            // while checking is off runs EnableChecking. Execute returns a cold
                            // observable, so Subscribe is what starts the command. No argument is
                            // passed, so both runs count as automatic: IsCheckingEnabledByUser is
                            // left alone, and the protected-document message and the pane hiding
                            // in DisableChecking are skipped.
                            if (!taskPaneVisibility && CheckingEnabled)
                            {
                                log.Debug("DisableChecking. TaskPane hidden");
                                DisableChecking.Execute().Subscribe();
                            }
                            else if (taskPaneVisibility && !CheckingEnabled)
                            {
                                log.Debug("EnableChecking. TaskPane visible");
                                EnableChecking.Execute().Subscribe();
                            }

                            // The side effects above run as each visibility value arrives. The
                            // mapped values are only buffered into 0.2-second windows, of which
                            // the last item is kept and observed on the dispatcher. Rapid toggles
                            // therefore each attempt their command, and the Busy check inside the
                            // commands turns away an attempt that overlaps a running one.
                            return Unit.Default;
                        })
                    .Buffer(TimeSpan.FromSeconds(.2))
                    .SelectMany(x => x.Reverse().Take(1))
                    .ObserveOn(dispatcherScheduler) // TaskPane works only in the UI thread
                    .Subscribe(),
                this.WhenAnyValue(x => x.CheckingEnabled, (bool x) => x)
                    .CombineLatest(
                        addInChildInstance.DocumentProcessor,
                        (x, d) => x && d != null)
                    .BindTo(this, x => x.IsChecksGroupEnabled),
                addInApplication.UserProfile
                    .Where(x => x != null)
                    .ObserveOn(dispatcherScheduler)
                    .Subscribe(up =>
                    {
                        // Each non-null profile arrival switches all apps on in outcome-style
                        // settings, on the dispatcher; any other settings type is left as is. The
                        // assignment reaches the document processor through the forwarding
                        // subscription above.
                        if (CheckingSettings is OutcomeSettings checkingSettings)
                        {
                            CheckingSettings = checkingSettings.ToggleAllApps(true);
                        }
                    }));

            // True only while checking is enabled and the profile carries UserProfileData; a null
            // profile counts as logged out. CombineLatest waits until both sources have produced a
            // value. The helper subscribes immediately and updates on the dispatcher.
            goalsEnabled = this
                .WhenAny(x => x.CheckingEnabled, x => x.GetValue())
                .CombineLatest(
                    addInApplication.UserProfile.Select(x => x?.UserProfileData != null),
                    (checkingEnabled, isLoggedIn) => checkingEnabled & isLoggedIn)
                .ToProperty(this,
                    x => x.GoalsEnabled,
                    deferSubscription: false,
                    scheduler: dispatcherScheduler);

            // Same shape as GoalsEnabled, but it requires an active subscription; a missing
            // profile or missing profile data yields false. Example: checking enabled with
            // HasActiveSubscription false gives false, which also disables SetSpellcheckingGenre.
            genreMenuEnabled = this
                .WhenAny(x => x.CheckingEnabled, x => x.GetValue())
                .CombineLatest(
                    addInApplication.UserProfile.Select(x => x?.UserProfileData?.HasActiveSubscription ?? false),
                    (checkingEnabled, paidUser) => checkingEnabled & paidUser)
                .ToProperty(this,
                    x => x.GenreMenuEnabled,
                    deferSubscription: false,
                    scheduler: dispatcherScheduler);

            // Can execute only while GoalsEnabled is true. The argument is expected to be a Goals
            // instance. The tracking task is not awaited, with the CS4014 warning suppressed, and
            // the new settings reach the document processor through the forwarding subscription.
            SetSpellcheckingGoals = ReactiveCommand.CreateFromTask<object>(async arg =>
            {
                var goals = arg as Goals;
#pragma warning disable CS4014
                Tracking.TrackGoalsSelected(goals.ToString());
#pragma warning restore CS4014
                log.Debug("Setting spellchecking goals to " + goals);
                CheckingSettings = CheckingSettings.SetGoals(goals);
                // Gives the otherwise synchronous body an await, so the command completes
                // asynchronously after the settings are assigned.
                await Task.Yield(); 
            }, this.WhenAny(x => x.GoalsEnabled, x => x.GetValue()), dispatcherScheduler);

            // Mirrors SetSpellcheckingGoals for genres and is gated by GenreMenuEnabled; the
            // argument is expected to be a Genre, whose GenreId is tracked and logged.
            SetSpellcheckingGenre = ReactiveCommand.CreateFromTask<object>(async arg =>
            {
                var genre = arg as Genre;
                Tracking.TrackGenreSelected(genre.GenreId);
                log.Debug("Setting spellchecking genre to " + genre.GenreId);
                CheckingSettings = CheckingSettings.SetGenre(genre);
                await Task.Yield();
            }, this.WhenAny(x => x.GenreMenuEnabled, x => x.GetValue()), dispatcherScheduler);

            // Yields the alert count for the enable button's badge. While checking is disabled it
            // subscribes to the child instance's badge check only after five seconds; while
            // checking is enabled it emits null. Switch drops the pending subscription whenever
            // CheckingEnabled changes. Example: disabling and then re-enabling within three
            // seconds never shows the badge.
            var badgeText = this.WhenAny(x => x.CheckingEnabled, x => x.GetValue())
                .Select(x =>
                {
                    if (x == false) 
                    {
                        // A null check result maps to a null count, which hides the counter.
                        return addInChildInstance.EnableButtonBadgeTextCheck
                            .Select(y => y?.AlertsCount)
                            .DelaySubscription(TimeSpan.FromSeconds(5));
                    }
                    else 
                    {
                        return Observable.Return((int?)null);    
                    }
                })
                .Switch();

            // Shown whenever the count has a value, including zero; subscription is deferred until
            // the property is first read.
            showEnableButtonErrorCounter =
                badgeText
                    .Select(x => x.HasValue)
                    .ToProperty(
                        this, 
                        x => x.ShowEnableButtonErrorCounter, 
                        deferSubscription: true);
            
            // A null count reads as 0 through GetValueOrDefault.
            enableButtonErrorCount =
                badgeText
                    .Select(x => x.GetValueOrDefault())
                    .ToProperty(
                        this, 
                        x => x.EnableButtonErrorCount, 
                        deferSubscription: true);

            // Only a value equal to true shows the badge, so false or null leaves it hidden. This
            // helper subscribes immediately.
            showIsProtectedBadge =
                AddInChildInstance.IsAzureProtectedCheck
                    .Select(x => x == true)
                    .ToProperty(
                        this,
                        x => x.ShowIsProtectedBadge,
                        deferSubscription: false);

            TrackChangesClicked = new Subject<bool>();

            // Passes its FreemiumPopUpWindowType argument straight through as the result, so
            // subscribers to the command receive the requested popup type. It is enabled only
            // while the checks group is.
            FreemiumClicked =
                ReactiveCommand.Create<FreemiumPopUpWindowType, FreemiumPopUpWindowType>((FreemiumPopUpWindowType freemiumType) => freemiumType,
                    this.WhenAny(x => x.IsChecksGroupEnabled, x => x.GetValue()));

            // Does nothing itself; subscribers observe its execution signal. It is gated the same
            // way as FreemiumClicked.
            HideFreemiumClicked = ReactiveCommand.Create(() => {},
                this.WhenAny(x => x.IsChecksGroupEnabled, x => x.GetValue()));

            // it notifies about any possible UI changes related to this VM
            Invalidated = Observable.Merge(
                this.Changed.Select(_ => Unit.Default),
                this.addInApplication.CurrentSessionStatus.Select(_ => Unit.Default),
                SettingsViewModel.LogOut.CanExecute.Select(_ => Unit.Default),
                SettingsViewModel.SignIn.CanExecute.Select(_ => Unit.Default),
                EnableChecking.CanExecute.Select(_ => Unit.Default),
                DisableChecking.CanExecute.Select(_ => Unit.Default),
                this.userSettings.WhenAnyValue(x => x.UpdateInfo).Select(_ => Unit.Default),
                OutcomeAlertCounter.Invalidated.Select(_ => Unit.Default),
                ToneDetectorIcon.Invalidated.Select(_ => Unit.Default)
            ).StartWith(Unit.Default);

            // Holds the constructor's subscriptions and property helpers so Dispose releases them
            // together.
            subscriptions = new CompositeDisposable(
                commonSubscriptions,
                goalsEnabled,
                genreMenuEnabled,
                showEnableButtonErrorCounter,
                enableButtonErrorCount,
                showIsProtectedBadge);
        }

        public ISettingsViewModel SettingsViewModel { get; }

        public IProofitViewModel ProofitViewModel { get; }

        public IMutedAlertsViewModel MutedAlertsViewModel { get; }

        /// <summary>
        /// Builds a new tone detector view model on each call from the current document processor.
        /// That processor must be non-null here, because its Emotions is read directly. The
        /// feedback callback captures that processor, so feedback still goes to it even if another
        /// processor becomes current later. The institution name is null when there is no profile
        /// or no profile data.
        /// </summary>
        public IToneDetectorViewModel GetToneDetectorViewModel()
        {
            var documentProcessor = AddInChildInstance.DocumentProcessor.Value;

            var institutionName = addInApplication.UserProfile?.Value?.UserProfileData?.InstitutionName;

            return new ToneDetectorViewModel(
                emotionUrlBuilder,
                Tracking,
                documentProcessor.Emotions,
                (emotion, userFeedback) => documentProcessor.SendEmotionFeedback(emotion, userFeedback),
                institutionName);
        }

        /// <summary>
        /// Creates the two checking commands and the processor-driven properties, and returns the
        /// disposables they need. It must run before anything reads EnableChecking,
        /// DisableChecking, PlagiarismPercent, ShowGreenCheckMarks or the alert counts. Each
        /// pipeline switches to the newest document processor, dropping the old processor's
        /// streams.
        /// </summary>
        private CompositeDisposable InitCommandsForDocumentProcessor(IObservableProperty<IDocumentProcessor> documentProcessorProperty,
            IScheduler dispatcherScheduler)
        {
            // Can execute while checking is off, Busy is false and the model is not disposed.
            // isDisposed is not observed, so it is only re-read when CheckingEnabled or Busy
            // changes.
            EnableChecking = ReactiveCommand.CreateFromTask<object>(
                async isExecutedByUserOrNull =>
                {
                    // Only one of EnableChecking and DisableChecking claims Busy at a time. A
                    // second call while busy returns at once and still completes as a normal
                    // execution.
                    lock (busySync)
                    {
                        if (Busy)
                        {
                            log.Debug($"EnableChecking cancel. busy = {Busy}");
                            return;
                        }

                        Busy = true;
                    }

                    var documentProcessor = documentProcessorProperty.Value;
                    // Only a boxed true marks a user click; null from the task pane path, false or
                    // any other object counts as automatic.
                    bool isExecutedByUser = isExecutedByUserOrNull is bool b && b == true;
                    // The click metric exists only for user clicks, hence the null-conditional
                    // calls on it below.
                    var metric = isExecutedByUser ? Tracking.Metrics.EnableElveraClick().Start() : null;
                    // Document length is null either when there is no processor or when the length
                    // value is absent.
                    var documentLength = documentProcessor?.DocumentLength.Value.Map(
                            length => length as int?
                        )
                        .IfNoneUnsafe((int?)null);
                    Tracking.TrackEnableElveraClicked(
                        addInApplication
                            .HostApplication
                            .UserFriendlyOfficeVersion,
                        addInApplication
                            .HostApplication
                            .IsOutlook,
                        documentLength,
                        isExecutedByUser);

                    addInApplication.OnApplicationUIInitialized();

                    if (isExecutedByUser)
                    {
                        // Remembered per host application. The upsell subscription returned at the
                        // end of this method reads this flag after each execution.
                        userSettings.GetHostSpecific(addInApplication).IsCheckingEnabledByUser = true;
                    }

                    try
                    {
                        try
                        {
                            // An absent read-only value counts as read-only, so the message is
                            // shown and checking stays off. This message appears for automatic
                            // runs too.
                            if ( AddInChildInstance.DocumentValidator.DocumentIsReadonly.Value.IfNone(true))
                            {
                                dialogService.ShowMessage(Properties.Resources.DocumentIsReadOnlyDescription);
                                return;
                            }

                            // docIsProtected already includes Azure protection; the separate flag
                            // only picks the message text, and absent values count as protected.
                            // Example: DocumentIsProtected false with the Azure value absent makes
                            // both flags true, so CheckingEnabled is reset and a user click sees
                            // the Azure message.
                            var docIsProtected = AddInChildInstance.DocumentValidator.DocumentIsProtected.Value.IfNone(true) ||
                                                    AddInChildInstance.DocumentValidator.DocumentIsAzureProtected.Value.IfNone(true);
                            var docIsAzureProtected = AddInChildInstance.DocumentValidator.DocumentIsAzureProtected.Value.IfNone(true);

                            // A disposed model also takes this branch and leaves checking off.
                            if (docIsProtected || docIsAzureProtected || isDisposed)
                            {
                                CheckingEnabled = false;
                                if (isExecutedByUser)
                                {
                                    dialogService.ShowMessage(docIsAzureProtected ? Properties.Resources.DocumentAzureProtectedDescription : Properties.Resources
                                        .DocumentProtectedDescriptionEmphasis);
                                }
                           
                                return;
                            }
                        
                            // Set before the sidebar and processor work so the ribbon reflects the
                            // new state. An exception other than the filtered COMException reaches
                            // the outer catch, which turns it back off.
                            CheckingEnabled = true;

                            AddInChildInstance.InitSidebar();

                            // slight delay to not open taskpane right after the proofit popup closed. Proofit popup is closing
                            // too long after EnableChecking starts execution to track single click.
                            await Task.Delay(200).ConfigureAwait(true);

                            Tracking.Metrics.OpenDocumentMetrics.ShowSideBar();

                            // Computed now, before the dispatcher hop, from the root view model's
                            // operation mode; the sidebar gets its minimum width only in the two
                            // active modes.
                            var setMinSidebarWidth = AddInChildInstance.RootViewModel.CurrentOperationMode == OperationMode.ActiveMvp ||
                                                     AddInChildInstance.RootViewModel.CurrentOperationMode == OperationMode.ActiveDryrun;
                        
                            metric?.SetMark2();

                            // Attempt 1 enables the processor captured at the start of the
                            // command, on the current context, without awaiting the result.
                            if (documentProcessor != null)
                            {
                                log.Debug("Enable document processor. Attempt 1.");
                                documentProcessor.EnableProcessing();
                            }
                            else
                            {
                                log.Debug("Document processor is null -- nothing to enable. Attempt 1.");
                            }

                            // The task pane work is queued on the dispatcher and not awaited, so
                            // Busy can be cleared in finally before this block runs.
                            Scheduler.Schedule(dispatcherScheduler, () =>
                            {
                                // Dispose may happen between scheduling and running, so the pane
                                // is not shown for a disposed model. The processor is still
                                // enabled below.
                                if (isDisposed)
                                {
                                    log.Debug("Model is disposed. Skip showing taskPane.");
                                }
                                else
                                {
                                    AddInChildInstance.DisableConflictingOfficeFunctions();
                                    
                                    taskPane.ShowIfHidden(setMinSidebarWidth);
                                }

                                Tracking.Metrics.OpenDocumentMetrics.ShowSideBarEnd();

                                // Attempt 2 re-reads the processor, which may have been replaced
                                // since the command started. It finishes the open-document and
                                // click metrics once its enabling task completes.
                                var documentProcessor2 = documentProcessorProperty.Value;
                                if (documentProcessor2 != null)
                                {
                                    log.Debug("Enable document processor. Attempt 2.");
                                    documentProcessor2.EnableProcessing()
                                        .ContinueWith(a =>
                                        {
                                            Tracking.Metrics.OpenDocumentMetrics.Finish();
                                            log.Debug("Document processor is enabled: OK!");
                                            metric?.Measure();
                                        });
                                }
                                else
                                {
                                    log.Debug("Document processor is null -- nothing to enable. Attempt 2.");
                                    metric?.Measure();
                                }
                            });
                        }
                        catch (COMException e) when (e.ErrorCode == -2146827864)
                        {
                            // This specific COMException code is only logged at debug level and
                            // swallowed, so CheckingEnabled keeps its value and no warning is
                            // shown.
                            log.DebugException("EnableChecking COMException(0x800A01A8) ", e);
                        }
                        catch (Exception e)
                        {
                            // Other failures are logged and rethrown into the outer catch, which
                            // shows the no-document warning.
                            log.ErrorException("Failed to enable checking from ribbon VM", e);
                            throw;
                        }
                    }
                    catch (Exception e)
                    {
                        // An exception escaping the inner block resets CheckingEnabled and shows
                        // the no-document warning with its help link; the command's execution
                        // itself does not fail.
                        Tracking.TrackNoDocumentIsOpened($"Couldn't enable checking: {e}");
                        CheckingEnabled = false;
                        log.ErrorException("Couldn't enable checking", e);
                        dialogService.ShowWarning(
                            Resources_Localize.ErrorLoad_Title,
                            Resources_Localize.ErrorLoad_NoDocOpened,
                            new Uri(Resources_Localize.UrlNoDocOpen));
                    }
                    finally
                    {
                        // Runs on every exit path, including the early returns for read-only or
                        // protected documents, so the commands become available again.
                        Busy = false;
                    }
                }
                ,
                this.WhenAny(x => x.CheckingEnabled, x => x.Busy, (enabled, busy) => !enabled.GetValue() && !busy.GetValue() && !isDisposed)
            );

            // Turns checking off at once, then re-enables conflicting Office functions on the
            // dispatcher and awaits the processor's DisableProcessing; the pane is hidden only for
            // a user click. It can execute only while checking is on and Busy is false.
            DisableChecking = ReactiveCommand.CreateFromTask<object>(
                async (isExecutedByUserOrNull) =>
                {
                    lock (busySync)
                    {
                        if (Busy)
                        {
                            log.Debug($"DisableChecking cancel. busy = {Busy}");
                            return;
                        }

                        Busy = true;
                    }

                    var documentProcessor = documentProcessorProperty.Value;
                    var isExecutedByUser = isExecutedByUserOrNull is bool b && b == true;

                    Tracking.TrackDisableElveraClicked(isExecutedByUser);

                    // Cleared before any work, so a failure below still leaves the ribbon showing
                    // checking as off.
                    CheckingEnabled = false;

                    if (isExecutedByUser)
                    {
                        userSettings.GetHostSpecific(addInApplication).IsCheckingEnabledByUser = false;
                    }

                    try
                    {
                        // Queued without waiting; the command moves on to DisableProcessing at
                        // once.
                        Scheduler.Schedule(dispatcherScheduler, () =>
                        {
                            if (isExecutedByUser)
                            {
                                taskPane.HideIfVisible();
                            }

                            AddInChildInstance.EnableConflictingOfficeFunctions();
                        });

                        if (documentProcessor != null)
                        {
                            log.Debug("Disabling checking");
                            await documentProcessor.DisableProcessing();
                            log.Debug("OK");
                        }
                        else
                        {
                            log.Debug("Document processor is null -- nothing to disable.");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Rethrown so the command's execution fails, while finally still resets
                        // Busy.
                        log.Error("Couldn't disable checking", ex);
                        throw;
                    }
                    finally
                    {
                        Busy = false;
                    }
                },
                this.WhenAny(x => x.CheckingEnabled, x => x.Busy,
                    (enabled, busy) => enabled.GetValue() && !busy.GetValue()));

            // Switches to the newest processor's percent stream. A null processor maps to an empty
            // stream, so the property keeps its last value rather than resetting. It reads null
            // before any value arrives.
            plagiarismPercent =
                documentProcessorProperty
                    .Select(
                        x => x?.PlagiarismPercent ?? Observable.Empty<int?>())
                    .Switch()
                    .ToProperty(this,
                        x => x.PlagiarismPercent);

            // For each processor it emits false first, then true once the state reaches Completed,
            // after which FirstAsync ends that inner stream. Example: a new document's processor
            // gives false at once and true on its first Completed; later state changes do not turn
            // it back to false until another processor arrives.
            showGreenCheckMarks =
                documentProcessorProperty
                    .Select(x => x?
                        .State
                        .FirstAsync(
                            x1 => x1 == SpellcheckingModelState.Completed)
                        .Select(_ => true)
                        .StartWith(false) ?? Observable.Empty<bool>())
                    .Switch()
                    .ToProperty(this, x => x.ShowGreenCheckMarks);

            // After each EnableChecking execution where the user has enabled checking for this
            // host, it waits for the first operation mode other than Off or Automatic. If that
            // mode is UpsellMvp and the sign-in type is GdUsers, it opens the unified sign-in
            // window. Switch cancels a previous wait when the command runs again. The flag is read
            // when the execution completes, so automatic runs also qualify once a user has enabled
            // checking.
            return new CompositeDisposable(
                EnableChecking
                    .Select(_ => !userSettings.GetHostSpecific(addInApplication).IsCheckingEnabledByUser
                        ? Observable.Empty<OperationMode>()
                        : AddInChildInstance.RootViewModel.WhenAny(x => x.CurrentOperationMode, x => x.GetValue())
                            .SkipWhile(x => x == OperationMode.Off || x == OperationMode.Automatic)
                            .FirstAsync())
                    .Switch()
                    .ObserveOn(dispatcherScheduler)
                    .Subscribe(x =>
                    {
                        if (x == OperationMode.UpsellMvp && addInApplication.UnifiedSigninType == UnifiedSigninTypes.GdUsers)
                        {
                            unifiedSignInWindow.ShowAndActivate();
                        }
                    }),

                // alert counters
                InitAlertCountProperties(documentProcessorProperty)
                // plagiarism percent
                , plagiarismPercent
                // green checkmarks
                , showGreenCheckMarks);
        }

        /// <summary>
        /// Builds the eight category counters, binds each to its ribbon property through
        /// CreateAlertCountProperty, and bundles them for disposal. It must run before any count
        /// property is read, because the getters dereference these helpers.
        /// </summary>
        private CompositeDisposable InitAlertCountProperties(IObservableProperty<IDocumentProcessor> documentProcessorProperty)
        {
            contextualSpellingAlertCount = CreateAlertCountProperty(documentProcessorProperty,
                SpellcheckingFilter.ContextualSpelling,
                x => x.ContextualSpellingAlertCount);
            grammarAlertCount = CreateAlertCountProperty(documentProcessorProperty,
                SpellcheckingFilter.Grammar,
                x => x.GrammarAlertCount);
            punctuationAlertCount = CreateAlertCountProperty(documentProcessorProperty,
                SpellcheckingFilter.Punctuation,
                x => x.PunctuationAlertCount);
            sentenceStructureAlertCount = CreateAlertCountProperty(documentProcessorProperty,
                SpellcheckingFilter.SentenceStructure,
                x => x.SentenceStructureAlertCount);
            styleAlertCount = CreateAlertCountProperty(documentProcessorProperty,
                SpellcheckingFilter.Style,
                x => x.StyleAlertCount);
            vocabularyUseAlertCount = CreateAlertCountProperty(documentProcessorProperty,
                SpellcheckingFilter.VocabularyUse,
                x => x.VocabularyUseAlertCount);
            advancedIssuesAlertCount = CreateAlertCountProperty(documentProcessorProperty,
                SpellcheckingFilter.AdvancedIssues,
                x => x.AdvancedIssuesAlertCount);
            plagiarismAlertCount = CreateAlertCountProperty(documentProcessorProperty,
                OutcomeFilter.Plagiarism,
                x => x.PlagiarismAlertCount);

            return new CompositeDisposable(
                contextualSpellingAlertCount,
                grammarAlertCount,
                punctuationAlertCount,
                sentenceStructureAlertCount,
                styleAlertCount,
                vocabularyUseAlertCount,
                advancedIssuesAlertCount,
                plagiarismAlertCount);
        }

        /// <summary>
        /// Follows the newest processor's alert counter for one filter. A null processor, alerts or
        /// counter maps to an empty stream, so the count keeps its previous value; before any value
        /// it reads 0.
        /// </summary>
        private ObservableAsPropertyHelper<int> CreateAlertCountProperty(
            IObservableProperty<IDocumentProcessor> documentProcessorProperty,
            ICheckingFilter checkingFilter,
            System.Linq.Expressions.Expression<Func<RibbonViewModel, int>> property)
        {
            return documentProcessorProperty
                .Select(x => (x != null 
                        ? x.Alerts?.AlertCounter?.ByFilter(checkingFilter) 
                        : null) ?? Observable.Empty<int>())
                .Switch()
                .ToProperty(this, property);
        }

        
        /// <summary>
        /// Set by the two checking commands for the duration of an execution and part of both
        /// can-execute conditions. The setter raises change notifications only when the value
        /// differs.
        /// </summary>
        public bool Busy
        {
            get { return busy; }
            private set { this.RaiseAndSetIfChanged(ref busy, value); }
        }

        /// <summary>
        /// Starts with one value so a subscriber redraws immediately. It then signals on any
        /// property change, session status change, sign-in or log-out availability change, checking
        /// command availability change, update info change or child view model invalidation.
        /// </summary>
        public IObservable<Unit> Invalidated { get; }

        /// <summary>
        /// Normally driven by the binding in the constructor; the public setter lets other code
        /// overwrite it until the next combined value arrives.
        /// </summary>
        public bool IsChecksGroupEnabled
        {
            get { return isChecksGroupEnabled; }
            set { this.RaiseAndSetIfChanged(ref isChecksGroupEnabled, value); }
        }

        public ICheckingSettings CheckingSettings
        {
            get { return checkingSettings; }
            set { this.RaiseAndSetIfChanged(ref checkingSettings, value); }
        }

        /// <summary>
        /// These getters read helpers created in InitAlertCountProperties, and each reads 0 before
        /// any count arrives.
        /// </summary>
        public int ContextualSpellingAlertCount => contextualSpellingAlertCount.Value;
        public int GrammarAlertCount => grammarAlertCount.Value;
        public int PlagiarismAlertCount => plagiarismAlertCount.Value;
        public int PunctuationAlertCount => punctuationAlertCount.Value;
        public int SentenceStructureAlertCount => sentenceStructureAlertCount.Value;
        public int StyleAlertCount => styleAlertCount.Value;
        public int AdvancedIssuesAlertCount => advancedIssuesAlertCount.Value;
        public int VocabularyUseAlertCount => vocabularyUseAlertCount.Value;
        public int? PlagiarismPercent => plagiarismPercent.Value;
        public IOutcomeAlertCounterViewModel OutcomeAlertCounter { get; }
        public IToneDetectorIconViewModel ToneDetectorIcon { get; }

        public bool ShowGreenCheckMarks => showGreenCheckMarks.Value;
        
        /// <summary>
        /// Changed only by the checking commands. Its changes feed the badge, goals, genre and
        /// checks group pipelines.
        /// </summary>
        public bool CheckingEnabled
        {
            get { return checkingEnabled; }
            private set { this.RaiseAndSetIfChanged(ref checkingEnabled, value); }
        }

        public bool ShowEnableButtonErrorCounter => showEnableButtonErrorCounter.Value;

        public int EnableButtonErrorCount => enableButtonErrorCount.Value;

        public bool ShowIsProtectedBadge => showIsProtectedBadge.Value;

        public bool GoalsEnabled => goalsEnabled.Value;

        public bool GenreMenuEnabled => genreMenuEnabled.Value;

        /// <summary>
        /// False when there is no current processor; computed on each read.
        /// </summary>
        public bool MutedAlertsMenuEnabled => AddInChildInstance.DocumentProcessor.Value?.IsMutedCategoriesInitialized ?? false;

        /// <summary>
        /// The unary not applies to the nullable result. No processor gives null, which becomes
        /// true; a processor with no muted categories gives !false, also true; only a processor
        /// with at least one category gives false.
        /// </summary>
        public bool MutedAlertsIsZeroState => !AddInChildInstance.DocumentProcessor.Value?.GetMutedCategoryInfos().Any() ?? true;

        public IAddInChildInstance AddInChildInstance { get; }
        public ReactiveCommand<object, Unit> DisableChecking { get; private set; }
        public ReactiveCommand<object, Unit> EnableChecking { get; private set; }
        public ReactiveCommand<object, Unit> SetSpellcheckingGoals { get; }
        public ReactiveCommand<object, Unit> SetSpellcheckingGenre { get; }

        /// <summary>
        /// Only the first call proceeds; later calls log and return. Setting isDisposed also stops
        /// EnableChecking from showing the pane or turning checking on.
        /// </summary>
        public void Dispose()
        {
            log.Debug("Dispose");
            lock (disposeSync)
            {
                if (isDisposed)
                {
                    log.Debug("Already disposed. Skipping...");
                    return;
                }

                isDisposed = true;
            }

            // The subscriptions are released first, then ProofitViewModel is disposed through an
            // explicit cast to IDisposable.
            subscriptions?.Dispose();
            ((IDisposable)ProofitViewModel).Dispose();
        }
    }
}
