/*
 * Builds the root view model of the add-in: it turns observables from the application, the child
 * instance and the settings into read-only properties and creates the child view models behind the
 * view. Each DocumentProcessor emission drives the per-document objects: the previous paid-mode
 * and connection-status view models are disposed, then new ones are built for the new processor,
 * or null is used when there is none. The operation mode is derived from session status, user
 * profile and document processor together, and the task pane width reacts to it. Bubble side
 * effects share one ordering object and persist their choices into user settings. The constructor
 * collects the helpers, child view models and one subscription in a CompositeDisposable, which
 * Dispose releases before disposing the current child view models.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.Diagnostics;
using Elvera.AddIn.Model.Checking;
using Elvera.AddIn.UI.View;
using Elvera.AddIn.UI.View.Helpers;
using Elvera.AddIn.UI.View.ViewsNew;
using Elvera.AddIn.UI.View.ViewsNew.ToneDetector;
using Elvera.AddIn.Utils;
using Elvera.AddIn.Utils.DpiUtils;
using Elvera.Api.Interfaces;
using Elvera.Batteries;
using Elvera.Logging;
using Elvera.Tracking;
using ReactiveUI;
using LanguageExt;
using Unit = System.Reactive.Unit;

namespace Elvera.AddIn.UI.ViewModel
{
    /// <summary>
    /// The constructor builds fields in an order that matters: SettingsViewModel is assigned before
    /// the update-notification pipeline reads it, and RibbonViewModel is created before the
    /// settings persistence, the disabled-checks bubble and the background-save bubble read its
    /// members.
    /// </summary>
    public class RootViewModel : ReactiveObject, IRootViewModel
    {
        private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<RootViewModel>();
        private readonly IAddInApplication addInApplication;
        /// <summary>
        /// Released as a unit by Dispose; it holds the property helpers, the child view models and
        /// the display-tracking subscription built in the constructor.
        /// </summary>
        private readonly CompositeDisposable subscriptions;
        /// <summary>
        /// Holds null while there is no document processor; replaced on every DocumentProcessor
        /// emission.
        /// </summary>
        private readonly ObservableAsPropertyHelper<IPaidModeViewModel> paidModeViewModel;
        private readonly ObservableAsPropertyHelper<OperationMode> currentOperationMode;

        private IRibbonViewModel ribbonViewModel;
        private readonly ObservableAsPropertyHelper<IConnectionStatusViewModel> connectionStatus;
        private readonly ObservableAsPropertyHelper<System.Windows.Visibility> connectionStatusVisibility;

        /// <summary>
        /// The null-conditional is needed because the Do callback in the constructor reads this
        /// property and may run during the ToProperty subscription, before this field has been
        /// assigned.
        /// </summary>
        public IPaidModeViewModel PaidModeViewModel => paidModeViewModel?.Value;

        public ITrialModeViewModel TrialModeViewModel { get; }

        public ISettingsViewModel SettingsViewModel { get; }

        /// <summary>
        /// Reads None until session status, user profile and document processor have each emitted
        /// at least once.
        /// </summary>
        public OperationMode CurrentOperationMode => currentOperationMode.Value;

        public IRibbonViewModel RibbonViewModel
        {
            get => ribbonViewModel;
            // RaiseAndSetIfChanged raises change notification only when the new value differs from
            // the stored one.
            private set => this.RaiseAndSetIfChanged(ref ribbonViewModel, value);
        }

        public UnifiedSigninTypes UnifiedSigninType => addInApplication.UnifiedSigninType;
        public bool IsUnifiedSigninWebview => UnifiedSigninType == UnifiedSigninTypes.WEBVIEW;

        public IConnectionStatusViewModel ConnectionStatus => connectionStatus.Value;
        public System.Windows.Visibility ConnectionStatusVisibility => connectionStatusVisibility.Value;

        private bool hasClosedUpdateNotification;

        /// <summary>
        /// Nothing in this class sets it back to false, so once the notification is closed it stays
        /// hidden for the life of this instance.
        /// </summary>
        public bool HasClosedUpdateNotification
        {
            get { return hasClosedUpdateNotification; }
            set { this.RaiseAndSetIfChanged(ref hasClosedUpdateNotification, value); }
        }

        private readonly ObservableAsPropertyHelper<System.Windows.Visibility> updateNotificationVisibility;

        public System.Windows.Visibility UpdateNotificationVisibility => updateNotificationVisibility.Value;

        public ReactiveCommand CloseUpdateNotification { get; }

        public ISideEffectViewModel SideEffectDisabledChecks { get; }

        private readonly ObservableAsPropertyHelper<ISideEffectViewModel> sideEffectTrackChanges;
        private readonly ObservableAsPropertyHelper<ISideEffectViewModel> sideEffectUndo;

        public ISideEffectViewModel SideEffectTrackChanges => sideEffectTrackChanges.Value;
        public ISideEffectViewModel SideEffectUndo => sideEffectUndo.Value;

        public ISideEffectViewModel SideEffectBackgroundSaveInfo { get; }
        public ISideEffectViewModel SideEffectBackgroundSaveWarning { get; }

        public ISideEffectViewModel SideEffectMultipleDisplays { get; }

        public RootViewModel(
            IAddInApplication addInApplication,
            IAddInChildInstance addInChildInstance,
            IFeaturesProvider featuresProvider,
            IElveraTaskPane taskPaneVisibilityControl,
            IPlatformService platformService,
            Elvera.Api.Interfaces.IEndpointsApiClient endpointsApi,
            TrackingClient trackingClient,
            IDocumentSpecificTrackingClient tracking,
            IScheduler dispatcherScheduler,
            IDialogService dialogService,
            IDiagnosticHelper diagnosticHelper,
            ISettingsViewModel settingsViewModel,
            IEmotionUrlBuilder emotionUrlBuilder,
            WindowPopUpWrapper<ElveraTourWindow> elveraTourWindow,
            WindowPopUpWrapper<SignInWindow> signInWindow,
            WindowPopUpWrapper<UnifiedSignInWindow> unifiedSignInWindow,
            WindowPopUpWrapper<ToneDetectorWindow> toneDetectorWindow,
            WindowPopUpWrapper<MultipleDisplaysSettingsWindow> multipleDisplaysSettingsWindow,
            IDocumentProofitStorage documentProofitStorage)
        {
            Batteries.Guard.ArgumentNotNull(emotionUrlBuilder, nameof(emotionUrlBuilder));

            this.addInApplication = addInApplication;
            SettingsViewModel = settingsViewModel;

            // Visible only while an update can be installed and the user has not closed the
            // notice. For example, CanInstallUpdate true and HasClosedUpdateNotification false
            // gives Visible, and after CloseUpdateNotification runs, the same input gives
            // Collapsed. CombineLatest waits for both sources, so the initial Collapsed covers the
            // time before they emit.
            updateNotificationVisibility = SettingsViewModel
                .WhenAny(x => x.CanInstallUpdate, x => x.GetValue())
                .CombineLatest(
                    this.WhenAny(x => x.HasClosedUpdateNotification, x => x.GetValue()),
                    (canInstall, hasClosed) => (canInstall && !hasClosed) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed)
                .ToProperty(this, x => x.UpdateNotificationVisibility, initialValue: System.Windows.Visibility.Collapsed);


            // The command can run only while the notice is still open. StartWith supplies the
            // current state so the command is usable before WhenAny has emitted. Task.Yield only
            // makes the delegate asynchronous, and results are delivered on the dispatcher
            // scheduler.
            CloseUpdateNotification = ReactiveCommand.CreateFromTask(
                async () =>
                {
                    HasClosedUpdateNotification = true;
                    await Task.Yield();
                },
                this.WhenAny(x => x.HasClosedUpdateNotification, x => !x.GetValue()).StartWith(HasClosedUpdateNotification == false),
                dispatcherScheduler);

            var userSettings = addInApplication.UserSettings;
            // Built from the host-specific stored outcome settings; the ribbon receives it after
            // three filters are switched off.
            var nullCheckingSettings = new OutcomeSettings(UserSettingsEx.GetHostSpecific(userSettings, addInApplication).OutcomeSettings);

            // On each processor, the old status view model is disposed first. The new processor's
            // SpellcheckingSession stream then yields a fresh ConnectionStatusViewModel for each
            // non-null session, or null. Switch drops the previous processor's session stream, so
            // a stale session cannot overwrite the current status. A null processor maps straight
            // to null.
            connectionStatus = ((IObservable<IConnectionStatusViewModel>)addInChildInstance.DocumentProcessor
                .Do(_ =>
                {
                    // Null-conditional because the first emission can arrive before the helper
                    // field is assigned.
                    connectionStatus?.Value?.Dispose();
                })
                .Select(x => x != null
                    ? ((IDocumentState)x).SpellcheckingSession.Select(y => y != null
                        ? new ConnectionStatusViewModel(y.ConnectionStatus, dispatcherScheduler)
                        : null)
                    : Observable.Return<ConnectionStatusViewModel>(null))
                .Switch())
                .ToProperty(this, x => x.ConnectionStatus);

            // Visible only when a status exists and reports IsConnected false. Switch follows only
            // the latest status view model, and a null status gives Collapsed.
            connectionStatusVisibility = this
                .WhenAny(x => x.ConnectionStatus, x => x.Value == null
                    ? Observable.Return(System.Windows.Visibility.Collapsed)
                    : x.Value.WhenAny(y => y.IsConnected, y => y.GetValue() ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible))
                .Switch()
                .ToProperty(this, x => x.ConnectionStatusVisibility, initialValue: System.Windows.Visibility.Collapsed);

            // One counter instance is shared by the ribbon and every PaidModeViewModel created
            // below.
            var outcomeAlertCounterViewModel = new OutcomeAlertCounterViewModel(
                addInChildInstance.DocumentProcessor,
                addInChildInstance.CheckingSettings,
                addInApplication.UserProfile);

            // Filtering out nulls lets Emotions and TextLength be read safely. When the processor
            // becomes null, the tone detector keeps the streams of the last non-null processor.
            var documentProcessorNotNull = addInChildInstance.DocumentProcessor.Where(Obj.IsNotNull);

            var toneDetectorIconViewModel = new ToneDetectorIconViewModel(
                emotionUrlBuilder,
                documentProcessorNotNull.Select(x => x.Emotions).Switch(),
                documentProcessorNotNull.Select(x => x.TextLength).Switch(),
                dispatcherScheduler);

            // The ribbon gets the stored outcome settings with the Plagiarism, Advanced and Muted
            // filters toggled off.
            RibbonViewModel = new RibbonViewModel(
                addInApplication,
                addInChildInstance,
                endpointsApi,
                userSettings,
                nullCheckingSettings
                    .ToggleApp(OutcomeFilter.Plagiarism, false)
                    .ToggleApp(OutcomeFilter.Advanced, false)
                    .ToggleApp(OutcomeFilter.Muted, false),
                settingsViewModel,
                featuresProvider,
                dialogService,
                dispatcherScheduler,
                tracking,
                taskPaneVisibilityControl,
                signInWindow,
                unifiedSignInWindow,
                documentProofitStorage,
                platformService,
                outcomeAlertCounterViewModel,
                emotionUrlBuilder,
                toneDetectorIconViewModel);

            // Saves the ribbon's current checking settings into the host-specific user settings on
            // the dispatcher. The filter keys are converted to strings, and the concrete type
            // decides whether the spellchecking or the outcome slot is written; any other type,
            // including null, is ignored.
            RibbonViewModel.WhenAny(x => x.CheckingSettings, x => x.GetValue())
                .ObserveOn(dispatcherScheduler)
                .Subscribe(x =>
                {
                    switch (x)
                    {
                        case SpellcheckingSettings s:
                            UserSettingsEx
                                    .GetHostSpecific(userSettings, addInApplication)
                                    .SpellcheckingSettings =
                                new RegistryCheckingSettings(
                                    s.EnabledFilters.ToDictionary(kvp => kvp.Key.ToString(), kvp => kvp.Value),
                                    s.Genre,
                                    s.Goals);
                            break;
                        case OutcomeSettings s:
                            UserSettingsEx
                                    .GetHostSpecific(userSettings, addInApplication)
                                    .OutcomeSettings =
                                new RegistryCheckingSettings(
                                    s.EnabledFilters.ToDictionary(kvp => kvp.Key.ToString(), kvp => kvp.Value),
                                    s.Genre,
                                    s.Goals);
                            break;
                    }
                });

            // The ribbon's freemium clicks feed one side-effect view model, which is then shared
            // by every PaidModeViewModel.
            var freemiumClicked = RibbonViewModel.FreemiumClicked;
            var hideFreemiumClicked = RibbonViewModel.HideFreemiumClicked;
            var freemiumSideEffectViewModel =
                new FreemiumSideEffectViewModel(tracking, addInApplication, addInChildInstance, platformService, endpointsApi, dispatcherScheduler, freemiumClicked, hideFreemiumClicked);

            // Each processor emission disposes the current paid-mode view model and then builds a
            // new one, or null when the processor is null. Publish with RefCount shares a single
            // upstream subscription among all subscribers, so one emission creates only one view
            // model.
            paidModeViewModel = ((IObservable<IPaidModeViewModel>)addInChildInstance.DocumentProcessor
                .Do(_ =>
                {
                    PaidModeViewModel?.Dispose();
                })
                .Select(documentProcessor => documentProcessor == null
                    ? null
                    : new PaidModeViewModel(
                        featuresProvider,
                        documentProcessor,
                        platformService,
                        dispatcherScheduler,
                        tracking,
                        endpointsApi,
                        addInApplication,
                        addInChildInstance,
                        freemiumSideEffectViewModel,
                        outcomeAlertCounterViewModel,
                        emotionUrlBuilder,
                        toneDetectorIconViewModel,
                        toneDetectorWindow)))
                .Publish()
                .RefCount()
                .ToProperty(this, x => x.PaidModeViewModel);

            // Receives this root view model, so it can observe the root's properties such as
            // CurrentOperationMode.
            TrialModeViewModel = new TrialModeViewModel(platformService, addInChildInstance, addInApplication, endpointsApi, dialogService, tracking, this, dispatcherScheduler, elveraTourWindow);

            // CombineLatest emits only after all three sources have emitted, and again whenever
            // any of them changes. A null session status always yields NoAccount, whatever the
            // user or processor.
            var isTrialOrClaimedObservable = addInApplication.CurrentSessionStatus
                .CombineLatest(addInApplication.UserProfile, addInChildInstance.DocumentProcessor,
                    (sessionStatus, user, model) =>
                    {
                        if (sessionStatus == null)
                        {
                            return OperationMode.NoAccount;
                        }

                        // With both a processor and a user present: a claimed user gives Claimed,
                        // missing profile data gives Trial, no subscription and not freemium gives
                        // Trial, freemium gives Freemium, and an active subscription gives
                        // Premium.
                        if (model != null && user != null)
                        {
                            if (user.UserProfileData?.IsClaimedUser ?? false)
                            {
                                return OperationMode.Claimed;
                            }

                            if (user.UserProfileData == null)
                            {
                                return OperationMode.Trial;
                            }

                            if (!user.UserProfileData.HasActiveSubscription)
                            {
                                if (!user.UserProfileData.IsFreemium)
                                {
                                    return OperationMode.Trial;
                                }

                                return OperationMode.Freemium;
                            }

                            return OperationMode.Premium;
                        }
                        else
                        {

                            // Reached when the processor or the user is missing, so the mode
                            // reflects loading and sign-in progress.
                            if (sessionStatus.IsRequesting)
                            {
                                return OperationMode.Loading;
                            }

                            // An active session whose auth status is not logged in means the user
                            // must sign in, so NoAccount is returned.
                            if (sessionStatus.IsActive && !sessionStatus.Session.AuthStatus.Item.IsAuthLoggedIn)
                            {
                                return OperationMode.NoAccount;
                            }
                                
                            if (user != null)
                            {
                                if (user.UserProfileData != null)
                                {
                                    if (user.UserProfileData.IsClaimedUser)
                                    {
                                        return OperationMode.Claimed;
                                    }

                                    if (user.UserProfileData.HasActiveSubscription)
                                    {
                                        // A subscribed user whose document processor does not yet
                                        // exist is still Initializing; otherwise Premium.
                                        return (model == null) ? OperationMode.Initializing : OperationMode.Premium;
                                    }

                                    if (user.UserProfileData.IsFreemium)
                                    {
                                        return (model == null) ? OperationMode.Initializing : OperationMode.Freemium;
                                    }

                                    return OperationMode.Trial;
                                }
                                else
                                {
                                    return OperationMode.Trial;
                                }
                            }
                            else
                            {
                                // No user profile yet, with the session no longer requesting and
                                // not rejected, is treated as still loading.
                                return OperationMode.Loading;
                            }
                        }
                    }
                );
            // StartWith and the initial value both supply None, so the property has a value before
            // CombineLatest first emits.
            currentOperationMode = isTrialOrClaimedObservable
                .StartWith(OperationMode.None)
                .ToProperty(this, x => x.CurrentOperationMode, OperationMode.None);

            // Each time the mode changes to Trial or Claimed, the task pane is widened to its
            // minimum on the dispatcher; other modes are filtered out.
            this.WhenAny(x => x.CurrentOperationMode, x => x.GetValue() == OperationMode.Trial || x.GetValue() == OperationMode.Claimed)
                .Where(isTrialOrClaimed => isTrialOrClaimed)
                .ObserveOn(dispatcherScheduler)
                .Subscribe(_ =>
                {
                    taskPaneVisibilityControl.EnsureMinimumWidth();
                });

            // One ordering object is passed to all bubble side effects below so that they are
            // ordered together.
            var bubbleNotificationOrder = new BubbleNotificationOrder();

            // Shown when the ribbon's checking settings exist and have no enabled filter. For
            // example, filters {A: false, B: false} give true, an empty filter set also gives
            // true, and null settings give false through the pattern match.
            SideEffectDisabledChecks = new SideEffectViewModel(
                sideEffectType: SideEffectType.DisabledChecks,
                notificationOrder: bubbleNotificationOrder,
                RibbonViewModel.WhenAny(
                    x => x.CheckingSettings,
                    x => x.GetValue() is { } settings && !settings.EnabledFilters.Values.Any(y => y)),
                null,
                false);

            // Track-changes and undo always hold an EmptySideEffectViewModel.
            sideEffectTrackChanges = Observable.Return(new EmptySideEffectViewModel())
                .ToProperty(this, x => x.SideEffectTrackChanges);
            sideEffectUndo = Observable.Return(new EmptySideEffectViewModel())
                .ToProperty(this, x => x.SideEffectUndo);

            // For a non-null processor with the info still unaccepted and enabled, the bubble
            // starts shown, and each EnableChecking execution re-emits true while the flags still
            // allow it. Otherwise it emits false once. The flags are read when the processor emits
            // and rechecked on each command.
            SideEffectBackgroundSaveInfo = new SideEffectViewModel(
                sideEffectType: SideEffectType.BackgroundSave,
                notificationOrder: bubbleNotificationOrder,
                addInChildInstance.DocumentProcessor
                    .Select(x => x != null && !userSettings.AcceptBackgroundSaveSideEffect && userSettings.ShowBackgroundSaveSideEffect
                        ? ((ReactiveCommand<object, Unit>)RibbonViewModel.EnableChecking)
                            .Where(_ => userSettings.ShowBackgroundSaveSideEffect && !userSettings.AcceptBackgroundSaveSideEffect)
                            .Select(_ => true)
                            .StartWith(true)
                        : Observable.Empty<bool>().StartWith(false))
                    .Switch(),
                (_, __) =>
                {
                    // Accepting is persisted, so later processor emissions take the false branch
                    // and the bubble stays hidden.
                    userSettings.AcceptBackgroundSaveSideEffect = true;
                },
                true);

            SideEffectBackgroundSaveWarning = new EmptySideEffectViewModel();

            var hostSpecificUserSettings = userSettings.GetHostSpecific(addInApplication.HostApplication.ApplicationType);
            // Shown only when the host-specific show flag is on, DPI scaling change is required,
            // and a user profile is present. The DPI check is read once at construction, so it
            // never changes afterwards.
            var sideEffectMultipleDisplaysShowObservable = hostSpecificUserSettings
                .WhenAny(x => x.ShowMultipleDisplaysSideEffect, x => x.GetValue())
                .CombineLatest(
                    Observable.Return(diagnosticHelper.DisplaysInfo.IsDpiScalingChangeRequired),
                    addInApplication.UserProfile,
                    (show, isDpiChangeRequired, user) => show & isDpiChangeRequired && user != null);
            SideEffectMultipleDisplays = new MultipleDisplaysSideEffectViewModel(
                sideEffectMultipleDisplaysShowObservable,
                notificationOrder: bubbleNotificationOrder,
                (_, dontDisplayAgain) =>
                {
                    // The show flag is cleared only when the user asks not to see it again.
                    // Clearing it feeds back into the show observable and hides the bubble.
                    if (dontDisplayAgain)
                    {
                        hostSpecificUserSettings.ShowMultipleDisplaysSideEffect = false;
                    }
                    log.Debug($"SideEffectMultipleDisplays. Close. {nameof(dontDisplayAgain)} = {dontDisplayAgain}");
                    trackingClient.TrackDpiNotificationClose(dontDisplayAgain);
                },
                _ =>
                {
                    log.Debug("SideEffectMultipleDisplays. OpenDisplaySettings.");
                    trackingClient.TrackNotificationDisplaySettingsOpenButtonClicked();

                    // Opens the settings window with the multiple-displays view model; the true
                    // result is what InvokeInThreadDpiAwareness receives from the delegate.
                    Func<bool> func = () =>
                    {
                        {
                            multipleDisplaysSettingsWindow.ShowAndActivate(x =>
                            {
                                x.SetViewModel(SettingsViewModel.MultipleDisplaysSettingsViewModel);
                            }, true);
                            return true;
                        }
                    };
                    // When the OS version supports a DPI awareness context, the window is created
                    // under that context on its thread; otherwise it opens with the current
                    // thread's awareness.
                    if (DPIHelperStatics.GetSupportedAwarenessContext(DiagnosticHelper.OSVersion.Version, out DPI_AWARENESS_CONTEXT context))
                    {
                        DPIHelperStatics.InvokeInThreadDpiAwareness(context, func, "showMultipleDisplaysSettingsWindow", log);
                    }
                    else
                    {
                        func.Invoke();
                    }
                },
                false);

            // A separate subscription to the same show observable records a tracking event each
            // time it evaluates to true.
            var displaysSideEffectSubscription = sideEffectMultipleDisplaysShowObservable
                .Subscribe(isShown =>
                {
                    if (isShown)
                    {
                        log.Debug("SideEffectMultipleDisplays. Show. Success.");
                        trackingClient.TrackDpiNotificationShown();
                    }
                });

            // Disposing the composite disposes each listed item, stopping the ToProperty
            // subscriptions and releasing the child view models.
            subscriptions = new CompositeDisposable(
                    updateNotificationVisibility,
                    connectionStatus,
                    connectionStatusVisibility,
                    toneDetectorIconViewModel,
                    outcomeAlertCounterViewModel,
                    toneDetectorIconViewModel,
                    freemiumSideEffectViewModel,
                    paidModeViewModel,
                    SideEffectDisabledChecks,
                    SideEffectBackgroundSaveInfo,
                    SideEffectBackgroundSaveWarning,
                    SideEffectMultipleDisplays,
                    TrialModeViewModel,
                    RibbonViewModel,
                    currentOperationMode,
                    sideEffectTrackChanges,
                    sideEffectUndo,
                    displaysSideEffectSubscription);
        }

        /// <summary>
        /// The composite is disposed first so no further emissions create new child view models.
        /// The paid-mode and connection-status instances current at that moment are then disposed,
        /// because the pipelines only dispose an instance when a newer one replaces it.
        /// </summary>
        public void Dispose()
        {
            subscriptions?.Dispose();
            PaidModeViewModel?.Dispose();
            connectionStatus?.Value?.Dispose();
            RibbonViewModel.Dispose();
        }
    }
}
