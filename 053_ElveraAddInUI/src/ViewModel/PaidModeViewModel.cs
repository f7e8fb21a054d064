/*
 * Turns the document processor's alerts and state into the cards, counts, scores and zero-state
 * values that the sidebar view binds to, and exposes commands that pass user actions (focus,
 * replace, ignore, add to dictionary, mute, undo, paging) back to the processor. The constructor
 * wires everything from observables: most outputs become ObservableAsPropertyHelper properties,
 * and the remaining subscriptions go into one CompositeDisposable that Dispose releases. Each
 * alert action stores its undo delegate and card in the shared `undo` subject, which the Undo
 * command, the freemium side effect and a disposal watcher all read. Zero state is derived from
 * the alert count and the processor state, with two mutable fields carried between emissions, and
 * a delayed copy holds back states other than None.
 */
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.AddIn.Interfaces.ToneDetector;
using Elvera.AddIn.Model.Checking;
using Elvera.AddIn.UI.UtilsUI;
using Elvera.AddIn.UI.View.Helpers;
using Elvera.AddIn.UI.View.ViewsNew;
using Elvera.AddIn.UI.View.ViewsNew.ToneDetector;
using Elvera.AddIn.Utils;
using Elvera.Api.Data;
using Elvera.Api.Interfaces;
using Elvera.Batteries;
using Elvera.Logging;
using LanguageExt;
using Microsoft.FSharp.Core;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Unit = System.Reactive.Unit;

namespace Elvera.AddIn.UI.ViewModel
{
    public class PaidModeViewModel : ReactiveObject, IPaidModeViewModel
    {
        private readonly TimeSpan throttleUpdateUI;
        /// <summary>
        /// Collects every subscription, and the ordered alert-info collection, created in the
        /// constructor, so that Dispose can release them together.
        /// </summary>
        private readonly CompositeDisposable subscriptions;
        /// <summary>How long a zero state waits before it shows (a state that passes sooner is not shown).</summary>
        private const int ContextualDefinitionDelayAmount = 500;
        private readonly TimeSpan throttleZeroStateUI = TimeSpan.FromMilliseconds(ContextualDefinitionDelayAmount);
        private readonly ILoggerEx log;
        private readonly IFeaturesProvider featuresProvider;
        /// <summary>
        /// The single pending undo: the delegate returned by the most recent replace, ignore,
        /// add-to-dictionary or mute, paired with that card. Each new action overwrites it, so only
        /// the latest action can be undone. (null, null) means nothing is pending. It is a
        /// BehaviorSubject so that `.Value` can be read synchronously by Undo and by the zero-state
        /// selector.
        /// </summary>
        private readonly BehaviorSubject<(
            Func<Task<AlertActionResult>> action,
            ICardViewModel cardVM)> undo;
        /// <summary>
        /// Starts false and turns true in Dispose; it is exposed read-only through IsDisposed.
        /// </summary>
        private readonly BehaviorSubject<bool> isDisposed;
        /// <summary>
        /// Null until the first empty-document emission. Each empty emission assigns `!HasValue`:
        /// the first one gives null → true, the second gives true → false, and it stays false after
        /// that. NoAdvancedIssues can therefore only be produced between the first and second empty
        /// states.
        /// </summary>
        private bool? isFirstChecking;
        /// <summary>
        /// Armed by an empty document and cleared by the first non-empty emission that follows.
        /// This limits zero-state computation to once per empty-to-content cycle.
        /// </summary>
        private bool zeroStateCanBeUpdated;
        /// <summary>
        /// Card top recorded by sub-alert paging. The next focused-card emission consumes it and
        /// then resets it to null, so it applies only once.
        /// </summary>
        private double? desiredFocusedAlertTop = default;

        /// <summary>
        /// Wrapper over the userProfile helper; the WhenAny subscriptions below observe this
        /// member.
        /// </summary>
        private IUserProfile CurrentUserProfile => this.userProfile.Value;

        private readonly ObservableAsPropertyHelper<IUserProfile> userProfile;
        private readonly ObservableAsPropertyHelper<ICheckingSettings> checkingSettings;

        public ICheckingSettings CheckingSettings => this.checkingSettings.Value;

        private readonly ObservableAsPropertyHelper<OutcomeScores> outcomeScores;
        public OutcomeScores OutcomeScores => outcomeScores.Value;

        /// <summary>
        /// Emits the cards whose alert text moved vertically, so the view can reposition them.
        /// </summary>
        private readonly Subject<IEnumerable<ICardViewModel>> cardRelatedTextPositionYChanged = new Subject<IEnumerable<ICardViewModel>>();

        private readonly IDocumentProcessor documentProcessor;
        private readonly ObservableAsPropertyHelper<ZeroState> zeroState;
        private readonly ObservableAsPropertyHelper<ZeroState> zeroStateDelayed;
        private IAddInChildInstance addInChildInstance;

        public ReactiveCommand FreemiumLearnMore { get; }
        public ReactiveCommand FreemiumClose { get; }
        public ReactiveCommand<object, Unit> UnmuteDescriptionGotIt { get; }
        public ReactiveCommand<object, Unit> UnmuteDescriptionClose { get; }
        public ReactiveCommand BackToAllAlerts { get; }
        public ReactiveCommand<object, Unit> AddToDictionary { get; }
        public ReactiveCommand<int, Unit> ScrollDocumentView { get; }

        public IObservable<IEnumerable<ICardViewModel>> CardRelatedTextPositionYChanged => cardRelatedTextPositionYChanged;

        public ZeroState ZeroState => zeroState.Value;

        public ZeroState ZeroStateDelayed => zeroStateDelayed.Value;

        public ZeroState ZeroStateTest { get; set; }

        /// <summary>
        /// Copies the Office window bounds into a Rectangle. It is only valid before Dispose, which
        /// clears addInChildInstance.
        /// </summary>
        public Rectangle OfficeWindowDimensions
        {
            get
            {
                var w = this.addInChildInstance.OfficeWindow;
                return new Rectangle(w.Left, w.Top, w.Width, w.Height);
            }
        }

        private readonly ObservableAsPropertyHelper<IStatusViewModel> documentProcessorStatus;

        public IStatusViewModel DocumentProcessorStatus => documentProcessorStatus.Value;

        private readonly ObservableAsPropertyHelper<int> remainingCachedAlerts;

        public int RemainingCachedAlerts => remainingCachedAlerts.Value;

        private readonly ObservableAsPropertyHelper<int> remainingAdvancedIssuesAlerts;

        public int RemainingAdvancedIssuesAlerts => remainingAdvancedIssuesAlerts.Value;

        private readonly ObservableAsPropertyHelper<int?> plagiarismPercent;

        public int? PlagiarismPercent => plagiarismPercent.Value;

        public IOutcomeAlertCounterViewModel OutcomeAlertCounter { get; }

        public IToneDetectorIconViewModel ToneDetectorIconViewModel { get; }

        /// <summary>
        /// Publishes isDisposed first so observers see the flag while subscriptions are still
        /// alive. It then tears down every subscription and drops the child-instance reference.
        /// </summary>
        public void Dispose()
        {
            this.isDisposed.OnNext(true);
            this.subscriptions?.Dispose();
            this.addInChildInstance = null;
        }

        private readonly ObservableAsPropertyHelper<string> currentDocumentScore;

        public string CurrentDocumentScore => currentDocumentScore.Value;

        private int correctedAlerts;

        public int CorrectedAlerts
        {
            get => this.correctedAlerts;
            private set => this.RaiseAndSetIfChanged(ref this.correctedAlerts, value);
        }

        /// <summary>
        /// Replaced wholesale on each change of the visible alert infos (see the collection-changed
        /// subscription below). Card instances are new after every rebuild.
        /// </summary>
        public ReactiveList<ICardViewModel> VisibleAlerts { get; }

        /// <summary>
        /// A default tuple (all nulls) means no card is focused. Otherwise it carries the card, its
        /// sub-alert and an optional desired top.
        /// </summary>
        private readonly Subject<(ICardViewModel cardViewModel, ISubAlert subAlert, double? desiredTop)> focusedVisibleCardSubject =
            new Subject<(ICardViewModel cardViewModel, ISubAlert subAlert, double? desiredTop)>();
        public IObservable<(ICardViewModel, ISubAlert, double?)> FocusedVisibleCard => this.focusedVisibleCardSubject.AsObservable();

        public ReactiveCommand<object, Unit> FocusAlertCommand { get; }
        public ReactiveCommand<object, Unit> PerformReplacement { get; }
        public ReactiveCommand<object, Unit> IgnoreAlert { get; }
        public ReactiveCommand<object, Unit> Undo { get; }
        public ReactiveCommand<object, Unit> MuteAlert { get; }
        public ReactiveCommand<Unit, Unit> OpenToneDetectorWindow { get; }
        
        public ReactiveCommand ShowNextAlertsBlockCommand { get; private set; }
        public ReactiveCommand ShowPrevAlertsBlockCommand { get; private set; }
        public ReactiveCommand<object, Unit> ShowNextSubAlertsBlockCommand { get; private set; }
        public ReactiveCommand<object, Unit> ShowPrevSubAlertsBlockCommand { get; private set; }

        private bool isBusy;
        public bool IsBusy
        {
            get => this.isBusy;
            private set => this.RaiseAndSetIfChanged(ref this.isBusy, value);
        }

        private bool isLastUserFreemium;
        public bool IsLastUserFreemium
        {
            get => this.isLastUserFreemium;
            private set => this.RaiseAndSetIfChanged(ref this.isLastUserFreemium, value);
        }

        private bool showFreemiumMessageBar;
        public bool ShowFreemiumMessageBar
        {
            get => this.showFreemiumMessageBar;
            private set => this.RaiseAndSetIfChanged(ref this.showFreemiumMessageBar, value);
        }

        private readonly ObservableAsPropertyHelper<bool> showToneDetector;
        public bool ShowToneDetector => this.showToneDetector.Value;

        private bool showUnmuteDescription;
        public bool ShowUnmuteDescription
        {
            get => this.showUnmuteDescription;
            private set => this.RaiseAndSetIfChanged(ref this.showUnmuteDescription, value);
        }

        public ISideEffectViewModel SideEffectFreemium { get; }

        public IObservableProperty<bool> IsDisposed => isDisposed.AsProperty();

        /// <summary>
        /// Builds the whole reactive graph. Fields read by later lambdas (undo, isDisposed,
        /// VisibleAlerts, subscriptions) are created before any subscription can fire.
        /// </summary>
        public PaidModeViewModel(
            IFeaturesProvider featuresProvider,
            IDocumentProcessor documentProcessor,
            IPlatformService platformService,
            IScheduler dispatcherScheduler,
            IDocumentSpecificTrackingClient tracking,
            IEndpointsApiClient endpointsApi,
            IAddInApplication addInApplication,
            IAddInChildInstance addInChildInstance,
            IFreemiumSideEffectViewModel freemiumSideEffectViewModel,
            IOutcomeAlertCounterViewModel outcomeAlertCounterViewModel,
            IEmotionUrlBuilder emotionUrlBuilder,
            IToneDetectorIconViewModel toneDetectorIconViewModel,
            WindowPopUpWrapper<ToneDetectorWindow> toneDetectorWindow
        )
        {
            var userSettings = addInApplication.UserSettings;
            this.addInChildInstance = addInChildInstance;
            this.documentProcessor = documentProcessor;
            this.log = Elvera.Logging.Logging.GetLogger<PaidModeViewModel>();
            this.OutcomeAlertCounter = outcomeAlertCounterViewModel;
            this.SideEffectFreemium = freemiumSideEffectViewModel;
            this.featuresProvider = featuresProvider;

            this.subscriptions = new CompositeDisposable();
            // Seeded with (null, null) so that `.Value` is readable immediately and means "nothing
            // to undo".
            this.undo = new BehaviorSubject<(Func<Task<AlertActionResult>> action, ICardViewModel cardVM)>((null, null));
            this.isDisposed = new BehaviorSubject<bool>(false);
            this.VisibleAlerts = new ReactiveList<ICardViewModel>();

            {
                this.ToneDetectorIconViewModel = toneDetectorIconViewModel;

                // Returns an action that opens the tone window and gives it a new
                // ToneDetectorViewModel on each show. That model is built from the processor's
                // emotions and sends feedback back through SendEmotionFeedback.
                Func<WindowPopUpWrapper<ToneDetectorWindow>, Action> createShowTonesWindow = tonesWindow => () =>
                {
                    tracking.ToneDetector.TrackSidebarEmojiClicked();

                    // Read at click time, not at construction, so a profile loaded later is picked
                    // up. Any missing link in the chain yields null.
                    var institutionName = addInApplication.UserProfile?.Value?.UserProfileData?.InstitutionName;

                    tonesWindow.ShowAndActivate(window =>
                    {
                        window.SetToneDetectorViewModel(new ToneDetectorViewModel(urlBuilder: emotionUrlBuilder,
                                                                                  tracking: tracking,
                                                                                  emotions: documentProcessor.Emotions,
                                                                                  feedbackAction: (emotion, userFeedback) =>
                                                                                  {
                                                                                      documentProcessor.SendEmotionFeedback(emotion, userFeedback);
                                                                                  },
                                                                                  institutionName: institutionName));
                    }, false);
                };

                var showTonesWindow = createShowTonesWindow(toneDetectorWindow);

                this.OpenToneDetectorWindow = ReactiveCommand.Create<Unit>(_ =>
                {
                    showTonesWindow();
                });
            }

            this.userProfile = addInApplication.UserProfile.ToProperty(this, x => x.CurrentUserProfile);

            var checkingSettings = addInChildInstance.CheckingSettings;
            this.checkingSettings = checkingSettings.ToProperty(this, x => x.CheckingSettings);

            // Runs a stored undo delegate for a card. A null action does nothing, and a null card
            // only logs, so the delegate is not run either. When the result is anything but Retry,
            // the pending undo is cleared and all four Was* flags are reset. A Retry result keeps
            // both the pending undo and the flags, so the user can try again.
            var internalUndo = ReactiveCommand.CreateFromTask<(Func<Task<AlertActionResult>> action, ICardViewModel cardVM)>(async args =>
            {
                var action = args.action;
                var cardViewModel = args.cardVM;
                if (action == null)
                {
                    return;
                }

                this.log.Debug("Undoing alert #{0}", cardViewModel?.Alert?.AlertId);

                if (cardViewModel != null)
                {
                    // The metric spans the awaited undo delegate and is measured after the card's
                    // busy flag is released.
                    var metric = tracking.Metrics.AlertUndo().Start();
                    cardViewModel.IsBusy = true;

                    var r = await action();
                    this.log.Debug("Undo with r = {0}", r.ToString());

                    this.IsBusy = false;
                    if (r != AlertActionResult.Retry)
                    {
                        this.undo.OnNext((null, null));
                        cardViewModel.WasIgnored = false;
                        cardViewModel.WasReplaced = false;
                        cardViewModel.WasAddedToDictionary = false;
                        cardViewModel.WasMuted = false;
                    }

                    cardViewModel.IsBusy = false;
                    metric.Measure();
                }
                else
                {
                    this.log.Debug("arg as CardViewModel was null");
                }
            });

            // Acts only when the ribbon's current settings are OutcomeSettings. It replaces them
            // with a copy that has every app toggled on and records the sidebar placement for
            // tracking.
            this.BackToAllAlerts = ReactiveCommand.CreateFromTask(async () =>
            {
                var ribbonViewModel = this.addInChildInstance.RootViewModel.RibbonViewModel;
                if (ribbonViewModel != null && ribbonViewModel.CheckingSettings is OutcomeSettings outcomeSettings)
                {
                    ribbonViewModel.CheckingSettings = outcomeSettings.ToggleAllApps(true);
                    ribbonViewModel.Tracking.TrackAllIssuesOutcomeButtonClicked(PlacementType.Sidebar);
                }

                await Task.Yield();
            });

            // Opens the upgrade page. The URL carries the user id, a limited auth key (fetched
            // only for auto-login users, otherwise None), the campaign parameter as text (empty
            // when null), and the grouped lens alerts, serialized and compressed by LZString into
            // URI-safe text. Nothing happens without a current profile.
            this.FreemiumLearnMore = ReactiveCommand.CreateFromTask<object>(async campaignParams =>
            {
                tracking.TrackSidebarLearnMoreClicked();

                var userProfile = this.CurrentUserProfile;
                if (userProfile != null)
                {
                    var limitedAuthKey = userProfile.UserFeatures.IsAutoLogin ? await addInApplication.SpellcheckingApi.Value.AuthSession.GetLimitedAuthKey() : FSharpOption<string>.None;
                    var groupedLensAlerts = this.documentProcessor?.Alerts.GroupedLensAlerts;

                    platformService.OpenUrlInBrowser(endpointsApi.GetUpgradeUrl(userProfile?.UserProfileData?.UserId,
                                                                                limitedAuthKey,
                                                                                campaignParams?.ToString() ?? string.Empty,
                                                                                LZString.CompressToEncodedURIComponent(Serializer.GroupedLensAlerts(groupedLensAlerts))));
                }

                await Task.Yield();
            });

            // Hides the bar and appends the current username to the persisted list. The profile
            // subscription below checks that list, so the bar is not raised again for this user.
            this.FreemiumClose = ReactiveCommand.CreateFromTask(async () =>
            {
                this.ShowFreemiumMessageBar = false;

                var userProfile = this.CurrentUserProfile;
                if (!string.IsNullOrEmpty(userProfile?.Username))
                {
                    var usernameList = (userSettings.ShownFreemiumMessageBarList?.ToList() ?? new List<string>());
                    usernameList.Add(userProfile.Username);
                    userSettings.ShownFreemiumMessageBarList = usernameList.ToArray();
                }

                await Task.Yield();
            });

            // Shared by the Got-it and Close commands: hides the unmute description, records the
            // username as having accepted it, then commits the processor's last action.
            Action acceptUnmuteDescription = () =>
            {
                this.ShowUnmuteDescription = false;

                var userProfile = this.CurrentUserProfile;
                if (!string.IsNullOrEmpty(userProfile?.Username))
                {
                    var usernameList = (userSettings.AcceptUnmuteDescriptionList?.ToList() ?? new List<string>());
                    usernameList.Add(userProfile.Username);
                    userSettings.AcceptUnmuteDescriptionList = usernameList.ToArray();
                }

                this.documentProcessor.CommitLastAction();
            };

            // Acts only when the argument is a concrete CardViewModel. Tracking fires only when
            // the mute category exists and its option holds a value, via Iter.
            this.UnmuteDescriptionGotIt = ReactiveCommand.CreateFromTask(async (object x) =>
            {
                var card = x as CardViewModel;
                if (card != null)
                {
                    var category = card?.Alert?.CardLayoutMuteCategory;

                    acceptUnmuteDescription();

                    if (category.HasValue)
                    {
                        category.Value.Iter(c => tracking.TrackDisabledSuggestionsCardGotItButtonClick(c));
                    }

                    await Task.Yield();
                }
            });

            // Same flow as Got-it, differing only in the tracking event sent.
            this.UnmuteDescriptionClose = ReactiveCommand.CreateFromTask(async (object x) =>
            {
                var card = x as CardViewModel;
                if (card != null)
                {
                    var category = card?.Alert?.CardLayoutMuteCategory;

                    acceptUnmuteDescription();

                    if (category.HasValue)
                    {
                        category.Value.Iter(c => tracking.TrackDisabledSuggestionsCardCloseButtonClick(c));
                    }

                    await Task.Yield();
                }
            });

            // Raises the freemium bar when a profile arrives whose upgrade state is not enabled
            // and whose username is not in the shown list. This subscription only ever sets it to
            // true; FreemiumClose lowers it.
            this.WhenAny(x => x.CurrentUserProfile, x => x.GetValue())
                .Where(x => x != null)
                .Select(x => !x.UserFeatures.IsUpgradeStateEnabled
                             && (userSettings.ShownFreemiumMessageBarList == null || !userSettings.ShownFreemiumMessageBarList.Contains(x.Username)))
                .Where(x => x)
                .Subscribe(_ => this.ShowFreemiumMessageBar = true)
                .DisposeWith(this.subscriptions);

            // Initial value: shown when a profile is already present and its username has not
            // accepted the description. A null list counts as empty.
            this.ShowUnmuteDescription = this.CurrentUserProfile != null &&
                                         (userSettings.AcceptUnmuteDescriptionList ?? new string[] { }).Contains(this.CurrentUserProfile.Username) == false;

            // For later profiles this can only hide the description (when the username is in the
            // accepted list); it never shows it again.
            this.WhenAny(x => x.CurrentUserProfile, x => x.GetValue())
                .Where(x => x != null)
                .Select(x => userSettings.AcceptUnmuteDescriptionList != null && userSettings.AcceptUnmuteDescriptionList.Contains(x.Username))
                .Where(x => x)
                .Subscribe(_ => this.ShowUnmuteDescription = false)
                .DisposeWith(this.subscriptions);

            // Picks the count source for the active settings. Spellchecking settings use the
            // enabled-alert counter. Outcome settings pick the count for the single enabled group:
            // if only ClarityGroup is enabled, clarityAlertsCount flows through, and if all groups
            // are enabled, the total does. Other outcome filter combinations give 0, and unknown
            // settings types give a constant 0. StartWith(0) on each input makes CombineLatest
            // emit before every counter has published.
            Func<ICheckingSettings, IObservable<int>> getAlertCount = settings =>
            {
                if (settings is SpellcheckingSettings)
                {
                    return this.documentProcessor.Alerts.AlertCounter.Enabled.StartWith(0);
                }

                if (settings is OutcomeSettings outcomeSettings)
                {
                    return Observable.CombineLatest(
                        this.OutcomeAlertCounter.WhenAny(x => x.RemainingAllAlerts,         x => x.GetValue()).StartWith(0),
                        this.OutcomeAlertCounter.WhenAny(x => x.RemainingCorrectnessAlerts, x => x.GetValue()).StartWith(0),
                        this.OutcomeAlertCounter.WhenAny(x => x.RemainingClarityAlerts    , x => x.GetValue()).StartWith(0),
                        this.OutcomeAlertCounter.WhenAny(x => x.RemainingEngagementAlerts , x => x.GetValue()).StartWith(0),
                        this.OutcomeAlertCounter.WhenAny(x => x.RemainingDeliveryAlerts   , x => x.GetValue()).StartWith(0),
                        this.OutcomeAlertCounter.WhenAny(x => x.RemainingStyleGuideAlerts , x => x.GetValue()).StartWith(0),
                        (allOutcomeAlertsCount, correctnessAlertsCount, clarityAlertsCount, engagementAlertsCount, deliveryAlertsCount, styleGuideAlertsCount) =>
                            !outcomeSettings.IsAllOutcomeGroupsFilterEnabled ? (
                                !outcomeSettings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.CorrectnessGroup) ? (
                                    !outcomeSettings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.ClarityGroup) ? (
                                        !outcomeSettings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.EngagementGroup) ? (
                                            !outcomeSettings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.DeliveryGroup) ? (
                                                !outcomeSettings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.StyleGuideGroup) ? (
                                                    //  Important assumption: any other outcome categories are not ready for release.
                                                    //  Otherwise, there has to be a way for counting such groups.
                                                    0
                                                ) : styleGuideAlertsCount
                                            ) : deliveryAlertsCount
                                        ) : engagementAlertsCount
                                    ) : clarityAlertsCount
                                ) : correctnessAlertsCount
                            ) : allOutcomeAlertsCount);
                }

                return Observable.Return(0);
            };

            // Switch drops the previous count source whenever CheckingSettings changes, so a stale
            // counter cannot overwrite the new one. Null settings are skipped.
            var alertCount = this.WhenAny(x => x.CheckingSettings, x => x.GetValue())
                .Where(x => x != null)
                .Select(getAlertCount)
                .Switch();

            this.remainingCachedAlerts = alertCount
                .ToProperty(this, x => x.RemainingCachedAlerts);

            var modelState = this.documentProcessor.State;

            this.documentProcessorStatus = modelState
                .Select(x => new StatusViewModel(x))
                .ToProperty(this, x => x.DocumentProcessorStatus);

            // Captured local: once the advanced freemium side effect has been triggered, it is not
            // triggered again for the life of this view model.
            var freemiumSideEffectWasShown = false;

            // The selector mutates fields and may trigger UI side effects. Publish().RefCount()
            // makes it run once per emission, shared by ZeroState and ZeroStateDelayed, instead of
            // once per subscriber.
            var zeroStates = alertCount
                .CombineLatest(modelState, (alertsCount, docState) =>
                {
                    var zeroState = ZeroState.None;

                    // An empty model or empty document arms the next computation and advances
                    // isFirstChecking; the zero state stays None.
                    if (docState == SpellcheckingModelState.Empty || this.documentProcessor.DocumentIsEmpty)
                    {
                        this.zeroStateCanBeUpdated = true;
                        this.isFirstChecking = !this.isFirstChecking.HasValue;
                    }
                    else if (this.zeroStateCanBeUpdated)
                    {
                        // Disarms on the first non-empty emission whatever its state. Example:
                        // empty → armed; next emission Finished, with all filtered alerts ignored
                        // and the last alert fixed → HasFixed. If that next emission is still
                        // checking instead, the arm is consumed, and zero stays None until the
                        // document is empty again.
                        this.zeroStateCanBeUpdated = false;

                        if (docState == SpellcheckingModelState.Finished
                            && this.documentProcessor.Alerts.IsAllFilteredAlertsIgnored()
                        )
                        {
                            if (this.documentProcessor.Alerts.IsLastAlertFixed())
                            {
                                zeroState = ZeroState.HasFixed;
                            }
                            else
                            {
                                // Without a fixed last alert, a zero state appears only on the
                                // first checking cycle.
                                if (this.isFirstChecking == true)
                                    zeroState = ZeroState.NoAdvancedIssues;
                            }
                        }
                    }

                    // Requires every condition together: the upgrade state is enabled, a zero
                    // state was produced, at least one advanced alert remains, and the side effect
                    // has not fired yet. The advanced counter is read synchronously through
                    // `.Value`.
                    if ((addInApplication.UserProfile.Value?.UserFeatures.IsUpgradeStateEnabled ?? false)
                        && zeroState != ZeroState.None
                        && this.documentProcessor.Alerts.AlertCounter.Advanced.Value > 0
                        && !freemiumSideEffectWasShown
                    )
                    {
                        // With a pending undo, the side effect gets an undo button that runs
                        // internalUndo with whatever is pending at click time. Otherwise the
                        // ribbon's freemium command opens the Advanced pop-up.
                        if (this.undo.Value.action != null)
                        {
                            freemiumSideEffectViewModel.ShowAdvancedWithUndoButton.OnNext(async () => await internalUndo.Execute(this.undo.Value).ToTask());
                        }
                        else
                        {
                            this.addInChildInstance.RootViewModel.RibbonViewModel.FreemiumClicked.Execute(FreemiumPopUpWindowType.Advanced).Subscribe();
                        }

                        freemiumSideEffectWasShown = true;
                    }

                    return zeroState;
                })
                .Publish()
                .RefCount();

            // None passes at once; other states wait throttleZeroStateUI (500 ms).
            Func<ZeroState, IObservable<long>> getDelayForState = x =>
                Observable.Timer(x == ZeroState.None ? TimeSpan.Zero : this.throttleZeroStateUI);

            this.zeroState = zeroStates.ToProperty(this, x => x.ZeroState, initialValue: ZeroState.None);
            // Switch cancels a waiting state when a newer one arrives. Example: HasFixed followed
            // 200 ms later by None means HasFixed never reaches ZeroStateDelayed, and None arrives
            // immediately.
            this.zeroStateDelayed = zeroStates.Select(x => getDelayForState(x).Select(_ => x))
                .Switch()
                .ToProperty(this, x => x.ZeroStateDelayed, initialValue: ZeroState.None);

            this.remainingAdvancedIssuesAlerts = this.documentProcessor.Alerts.AlertCounter.Advanced
                .ToProperty(this, x => x.RemainingAdvancedIssuesAlerts);

            this.plagiarismPercent = this.documentProcessor.PlagiarismPercent
                .ToProperty(this, x => x.PlagiarismPercent);

            // A present score becomes invariant-culture text; a missing score becomes null.
            this.currentDocumentScore = this.documentProcessor.CheckingScore
                .Select(x => x.Map(score => score.ToString(CultureInfo.InvariantCulture)).IfNoneUnsafe((string)null))
                .ToProperty(this, x => x.CurrentDocumentScore);

            // A missing score set becomes null rather than an empty object.
            this.outcomeScores = this.documentProcessor.OutcomeScores
                .Select(x => x.IfNoneUnsafe((OutcomeScores)null))
                .ToProperty(this, x => x.OutcomeScores);

            this.showToneDetector = featuresProvider.ContextualFeatures
                .Select(features => features.IsToneDetector)
                .ToProperty(this, x => x.ShowToneDetector);

            // Cards receive this view model as their owner and the profile current at build time.
            // A failed build is reported to tracking and then rethrown, so the exception still
            // reaches the subscription.
            Func<MapMultirangeAlertToAlertInfo, ICardViewModel> createCardViewModel = alertInfo =>
            {
                try
                {
                    return new CardViewModel(alertInfo.MappedAlert, alertInfo.SeedingMultirangeAlert as ISubAlert, this, this.CurrentUserProfile);
                }
                catch (Exception ex)
                {
                    tracking.TrackUnhandledException("Failed to generate card from alert", alertInfo.ToString(), ex);
                    throw;
                }
            };

            // the cards follow the visible alerts, one card per alert (its focused sub-alert, else its first)
            var focusedMultirangeAlert = new ObservableProperty<IMultirangeAlert>();
            // Keeps focusedMultirangeAlert in step with the processor's focus; the ordered
            // collection uses it to choose each alert's sub-alert.
            this.documentProcessor.Alerts.FocusedVisibleAlert
                .Subscribe(selection => focusedMultirangeAlert.Set(selection?.ToMultirangeAlert()))
                .DisposeWith(this.subscriptions);
            // Owned by this view model and disposed with the subscriptions.
            var visibleAlertInfos = new MapMultirangeAlertToAlertInfoOrderedCollection(this.documentProcessor.VisibleAlerts, focusedMultirangeAlert)
                .DisposeWith(this.subscriptions);
            // Each collection change snapshots the whole list and rebuilds every card; StartWith
            // supplies the initial set.
            Observable.FromEventPattern<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>(
                    h => visibleAlertInfos.CollectionChanged += h, h => visibleAlertInfos.CollectionChanged -= h)
                .Select(_ => visibleAlertInfos.ToList())
                .StartWith(visibleAlertInfos.ToList())
                .Select(alertInfos => alertInfos.Select(createCardViewModel).ToList())
                .Subscribe(cards =>
                {
                    // Clear followed by AddRange raises two list notifications.
                    this.VisibleAlerts.Clear();
                    this.VisibleAlerts.AddRange(cards);
                })
                .DisposeWith(this.subscriptions);

            // Matches cards by reference between each changed item's parent alert and the card's
            // alert.
            this.documentProcessor.MultirangeAlertTopChanged
                .Subscribe(changedMultirangeAlerts =>
                {
                    var changedCards = this.VisibleAlerts.Where(y => changedMultirangeAlerts.Any(cma => cma.ParentAlert == y.Alert));
                    this.cardRelatedTextPositionYChanged.OnNext(changedCards);
                })
                .DisposeWith(this.subscriptions);

            // Matches the card by LocalId instead of by reference and updates it in place, without
            // rebuilding the list.
            this.documentProcessor.Alerts.UpdatedAlert
                .Subscribe(updatedAlert =>
                {
                    if (updatedAlert != null)
                    {
                        this.VisibleAlerts
                            .FirstOrDefault(y => ((IMultirangeAlert)y.Alert).LocalId == ((IMultirangeAlert)updatedAlert).LocalId)
                            ?.UpdateAlert(updatedAlert);
                    }
                })
                .DisposeWith(this.subscriptions);

            // Looks the card up by reference to its alert. Any desired top recorded by sub-alert
            // paging is passed along and then cleared. A null focus clears the focused card with a
            // default tuple.
            this.documentProcessor.Alerts.FocusedVisibleAlert
                .Subscribe(newFocusedAlert =>
                {
                    if (newFocusedAlert != null)
                    {
                        var card = this.VisibleAlerts.FirstOrDefault(y => y.Alert == newFocusedAlert.Alert);
                        if (card != null)
                        {
                            this.focusedVisibleCardSubject.OnNext((card, newFocusedAlert.SubAlert, this.desiredFocusedAlertTop));
                            this.desiredFocusedAlertTop = null;
                        }
                        else
                        {
                            this.log.Warn("Focused card is not visible.");
                        }
                    }
                    else
                    {
                        this.focusedVisibleCardSubject.OnNext(default((ICardViewModel, ISubAlert, double?)));
                    }
                })
                .DisposeWith(this.subscriptions);

            // A null argument returns early. The card's sub-alert is kept when it is null or still
            // visible. Otherwise the first visible item that is an ISubAlert with the same parent
            // alert is used, which may be null. The card's on-screen Y is passed so the processor
            // can align the focus.
            this.FocusAlertCommand = ReactiveCommand.CreateFromTask(async (object arg) =>
            {
                if (arg == null)
                {
                    return;
                }

                var metric = tracking.Metrics.AlertFocus().Start();
                var card = arg as ICardViewModel;
                this.IsBusy = true;

                var subAlert = card.SubAlert == null || this.documentProcessor.VisibleAlerts.Contains(card.SubAlert)
                    ? card.SubAlert
                    : this.documentProcessor.VisibleAlerts.FirstOrDefault(vma => vma is ISubAlert && vma.ParentAlert == card.Alert) as ISubAlert;

                this.log.Debug("focusing '{0}' with subAlert '{1}'", card.Alert.AlertId, subAlert?.HighlightText ?? "<null>");

                await documentProcessor.FocusAlert(card.Alert, subAlert, card.CardYInScreen);
                this.IsBusy = false;
                metric.Measure();
            });

            // Requires a live, enabled card, and logs which precondition failed. The undo delegate
            // and card are stored whatever the result, while WasReplaced is set only on Success.
            this.PerformReplacement = ReactiveCommand.CreateFromTask(async (object arg) =>
            {
                var metric = tracking.Metrics.AlertApply().Start();
                var replacement = arg as IReplacementViewModel;
                var cardViewModel = replacement?.CardViewModel;

                if (cardViewModel == null || cardViewModel.IsDisposed || !cardViewModel.IsEnabled)
                {
                    this.log.Error("PerformReplacement preconditions failed. " + (cardViewModel == null
                        ? "CardViewModel is null."
                        : string.Format("CardViewModel.IsDisposed = {0}. CardViewModel.IsEnabled = {1}.", cardViewModel.IsDisposed, cardViewModel.IsEnabled)));
                    return;
                }

                this.log.Debug("Performing replacement for alert #{0}", cardViewModel?.Alert?.AlertId);
                cardViewModel.IsBusy = true;

                var r = await documentProcessor.ReplaceAlert(cardViewModel.Alert, replacement.ReplacementLabel, replacement.ReplacementAssignments.ToList());

                this.log.Debug("replaced with r = {0}", r.Result);
                cardViewModel.WasReplaced = r.Result == AlertActionResult.Success;

                this.undo.OnNext((r.Undo, cardViewModel));
                cardViewModel.IsBusy = false;

                metric.Measure();
            });

            // Same flow as replacement: WasIgnored reflects Success, and the undo is stored
            // unconditionally. The dismiss click is tracked only when the mute category option
            // holds a value.
            this.IgnoreAlert = ReactiveCommand.CreateFromTask(async (object arg) =>
            {
                var metric = tracking.Metrics.AlertIgnore().Start();
                var cardViewModel = arg as CardViewModel;

                this.log.Debug("Ignoring {0}", cardViewModel?.Alert?.AlertId);
                cardViewModel.IsBusy = true;

                var r = await documentProcessor.IgnoreAlert(cardViewModel.Alert);

                this.log.Debug("ignored with r = {0}", r.Result);
                cardViewModel.WasIgnored = r.Result == AlertActionResult.Success;

                this.undo.OnNext((r.Undo, cardViewModel));
                cardViewModel.IsBusy = false;

                metric.Measure();

                var muteCategory = cardViewModel?.Alert?.CardLayoutMuteCategory;
                if (muteCategory.HasValue)
                {
                    muteCategory.Value.Iter(category => tracking.TrackCardDismissButtonClick(category));
                }
            });

            // WasAddedToDictionary reflects Success, and the returned undo becomes the pending
            // one.
            this.AddToDictionary = ReactiveCommand.CreateFromTask(async (object arg) =>
            {
                var metric = tracking.Metrics.AlertAddToDictionary().Start();
                var cardViewModel = arg as CardViewModel;

                this.log.Debug("Adding to dictionary {0}", cardViewModel?.Alert?.AlertId);
                cardViewModel.IsBusy = true;

                var r = await documentProcessor.AddToDictionary(cardViewModel.Alert);

                this.log.Debug("added to dictionary with r = {0}", r.Result);
                cardViewModel.WasAddedToDictionary = r.Result == AlertActionResult.Success;

                this.undo.OnNext((r.Undo, cardViewModel));
                cardViewModel.IsBusy = false;

                metric.Measure();
            });

            // A non-card argument is ignored. WasMuted reflects Success, the undo is stored, and
            // the turn-off click is tracked through the category option.
            this.MuteAlert = ReactiveCommand.CreateFromTask(async (object arg) =>
            {
                var cardViewModel = arg as CardViewModel;
                if (cardViewModel == null)
                {
                    return;
                }

                cardViewModel.IsBusy = true;

                var r = await this.documentProcessor.MuteAlert(cardViewModel.Alert);

                this.log.Debug("Muted with r = {0}", r.Result);
                cardViewModel.WasMuted = r.Result == AlertActionResult.Success;

                this.undo.OnNext((r.Undo, cardViewModel));
                cardViewModel.IsBusy = false;

                cardViewModel?.Alert?.CardLayoutMuteCategory.Iter(category => tracking.TrackCardTurnOffButtonClick(category));
            });

            // The delta is divided by 100 with integer division, which truncates toward zero: 120
            // → 1, -240 → -2, 50 → 0.
            this.ScrollDocumentView = ReactiveCommand.CreateFromTask(async (int delta) =>
            {
                int relativeDelta = delta / 100;
                this.documentProcessor.ScrollDocumentView(relativeDelta);
                await Task.Yield();
            });

            // Shared view busy flag around paging to the next block of alerts; the metric covers
            // the paging and the tracking call.
            this.ShowNextAlertsBlockCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var metric = tracking.Metrics.AlertShowNext().Start();
                this.IsBusy = true;
                await documentProcessor.ShowNextAlertsBlock();
                tracking.TrackNextPrevButtonClick();
                this.IsBusy = false;
                metric.Measure();
            });

            // Mirror of the next-block command for the previous block.
            this.ShowPrevAlertsBlockCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var metric = tracking.Metrics.AlertShowPrev().Start();
                this.IsBusy = true;
                await documentProcessor.ShowPrevAlertsBlock();
                tracking.TrackNextPrevButtonClick();
                this.IsBusy = false;
                metric.Measure();
            });

            // Records the card's top before paging, so the focus emission that follows can restore
            // the card at the same position. The card's on-screen Y goes to the processor. A
            // non-card argument passes null for both.
            Func<ISingleMetric, Func<int?, Task>, object, Task> executeShowSubAlert = async (measure, showSubAlert, obj) =>
            {
                var metric = measure.Start();
                this.IsBusy = true;
                var card = obj as CardViewModel;
                this.desiredFocusedAlertTop = card?.CardTop;
                await showSubAlert(card?.CardYInScreen);
                tracking.TrackSubAlertNextPrevButtonClick();
                this.IsBusy = false;
                metric.Measure();
            };

            this.ShowNextSubAlertsBlockCommand = ReactiveCommand.CreateFromTask<object>(async obj =>
                await executeShowSubAlert(tracking.Metrics.SubAlertShowNext(), visibleCardYInScreen => documentProcessor.ShowNextSubAlertsBlock(visibleCardYInScreen), obj));
            this.ShowPrevSubAlertsBlockCommand = ReactiveCommand.CreateFromTask<object>(async obj =>
                await executeShowSubAlert(tracking.Metrics.SubAlertShowPrev(), visibleCardYInScreen => documentProcessor.ShowPrevSubAlertsBlock(visibleCardYInScreen), obj));

            // Does nothing without a pending undo. For a muted card, the turn-on click is tracked
            // as a disabled-suggestions event while the unmute description is showing, and as a
            // plain event otherwise. It then runs the pending action against the card passed in.
            this.Undo = ReactiveCommand.CreateFromTask(async (object arg) =>
            {
                if (this.undo.Value.action == null)
                {
                    return;
                }

                var cardViewModel = arg as CardViewModel;
                if (cardViewModel.WasMuted)
                {
                    var muteCategory = cardViewModel?.Alert?.CardLayoutMuteCategory;
                    if (muteCategory.HasValue)
                    {
                        muteCategory.Value.Iter(category =>
                        {
                            if (this.ShowUnmuteDescription)
                            {
                                tracking.TrackDisabledSuggestionsCardTurnOnButtonClick(category);
                            }
                            else
                            {
                                tracking.TrackCardTurnOnButtonClick(category);
                            }
                        });
                    }
                }

                await internalUndo.Execute((this.undo.Value.action, cardViewModel)).ToTask();
            });

            // once the card of the pending undo is disposed, the undo button of the side effect is dropped
            this.undo
                .Select(pending => pending.cardVM == null ? Observable.Empty<Unit>() : (
                    pending.cardVM.IsDisposed ? Observable.Return(Unit.Default)
                                              : pending.cardVM.IsDisposedObservable))
                .Switch()
                .Subscribe(_ =>
                {
                    // Switch follows only the latest pending card, and a card that is already
                    // disposed fires at once. When the side effect is visible, pushing null
                    // removes its undo button.
                    if (freemiumSideEffectViewModel.Visibility == Visibility.Visible)
                    {
                        freemiumSideEffectViewModel.ShowAdvancedWithUndoButton.OnNext(null);
                    }
                })
                .DisposeWith(this.subscriptions);
        }
    }
}
