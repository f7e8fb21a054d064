/*
 * Builds and drives the long-form assistant panel. It turns the alert streams into three sorted,
 * dispatcher-bound feeds: the main feed, which also holds the premium card, a plagiarism feed and
 * a writing expert feed. It also wires the header, category lenses, footer and server-driven parts
 * around them. The constructor only subscribes to entry points, card actions and checking-context
 * events. OnStart builds the view models, shows the popup and selects a first item, and OnStop
 * undoes the alert visibility changes and disposes everything gathered in the dispose bag. Between
 * those calls, handlers switch FeedMode, show loading, error or no-alerts views, move the
 * selection, and record business metrics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Reactive.Concurrency;
using DynamicData;
using DynamicData.Binding;
using DynamicData.Kernel;
using Elvera.Common.Batteries.Enumerables;
using Elvera.Common.Batteries.Errors;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Data;
using Elvera.Common.Logging;
using Elvera.Common.Parallel;
using Elvera.Common.Parallel.Tasks;
using Elvera.Common.Reactive;
using Elvera.Branding;
using Elvera.Common.Reactive.Wrappers;
using Elvera.Desktop.Attachment.Focus;
using Elvera.Desktop.Core.InProductOnboarding;
using Elvera.Desktop.Features;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Main.Alerts;
using Elvera.Desktop.Main.Controllers.ActiveButton;
using Elvera.Desktop.Main.Controllers.OverlayMode;
using Elvera.Desktop.Main.Domain;
using Elvera.Desktop.Main.Feedback;
using Elvera.Desktop.Main.Premium;
using Elvera.Desktop.Main.UserInterface;
using Elvera.Desktop.Main.UserInterface.Assistant;
using Elvera.Desktop.Main.UserInterface.Assistant.Enums;
using Elvera.Desktop.Main.UserInterface.Assistant.ViewModels;
using Elvera.Desktop.Main.UserInterface.AssistantPopup;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Desktop.Main.Utils;
using Elvera.Domain.Application.View.Suggestions;
using Elvera.Domain.Models.Analytics;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.Models.Suggestions.Extensions;
using Elvera.Domain.SDUI;
using Elvera.Domain.TextChecking;
using Elvera.Domain.TextChecking.Editor;
using Elvera.Domain.TextChecking.Enums;
using Elvera.Domain.TextChecking.Suggestions;
using Elvera.Domain.TextChecking.Suggestions.Feedback;
using Elvera.Domain.ValueTypes;
using Elvera.Env.Keyboard;
using Elvera.Env.Utils.Clipboards;
using Elvera.SDUI.Core;
using Elvera.Services.Auth.Interfaces;
using Elvera.Services.Premium;
using Elvera.UI.Classic.LongForm;
using Elvera.UI.Classic.LongForm.ListItems;
using Elvera.UI.Classic.LongForm.ViewModels;
using Elvera.UI.Classic.Options;
using Elvera.UI.Classic.Plagiarism;
using Elvera.UI.Classic.Premium;
using Elvera.UI.Classic.RevisionPopup.ViewModels;
using Elvera.UI.SDUI;
using Elvera.UI.SDUI.Native;
using Elvera.UI.SDUI.PerformanceScore;
using Elvera.UI.SDUI.Settings;
using Elvera.Utils;
using Elvera.Utils.Disposable;
using Elvera.Utils.Dispatching;
using Elvera.UI.Classic.Common.Utils;
using Elvera.UI.Common.Utils.Assets;
using Elvera.Utils.Reactive;

using LanguageExt;
using Elvera.Domain.Models.SDUI;

using static Elvera.Domain.Models.Suggestions.Extensions.AlertExtensions;
using static Elvera.Utils.Disposable.Disposable;
using static Elvera.UI.Classic.Common.Utils.CardTitleHelper;
using static Elvera.UI.Classic.Properties.Resources;
using static Elvera.Common.Reactive.Wrappers.ObservableX;
using AlertId = Elvera.Domain.TextChecking.Alerts.AlertId;

namespace Elvera.Desktop.Main.Controllers.LongFormAssistant;

internal partial class LongFormAssistantUIController
{
    /// <summary>
    /// Why a close was requested; CloseAssistant uses it to choose the hidden-metric source, and
    /// AutoClose records no metric at all.
    /// </summary>
    public enum CloseAssistantReason
    {
        KeyboardExit,
        CloseIconClick,
        AutoClose
    }

    /// <summary>
    /// Collects the subscriptions and event-detach actions created in the constructor, in OnStart
    /// and in later handlers; OnStop disposes them together near its end.
    /// </summary>
    private readonly DisposeBag _disposeBag = new DisposeBag();
    /// <summary>
    /// Lets OnStop drop outcome-score updates already queued on the dispatcher by
    /// OnOutcomeScoresChanged; it is cancelled and then disposed there.
    /// </summary>
    private readonly CancellationTokenSource _setOutcomeScoresCancellationTokenSource = new CancellationTokenSource();

    /// <summary>
    /// Mirror of all renderable alerts keyed by alert id; the stream connected from it filters by
    /// _selectedCategory, and calling Refresh re-runs that filter after the category changes.
    /// </summary>
    private readonly SourceCache<RenderableAlert, AlertId> _alertsInSelectedCategory =
        new SourceCache<RenderableAlert, AlertId>(RenderableAlert.GetId);

    /// <summary>
    /// Sorted collection for the main feed, holding the premium card and the regular alerts;
    /// OnStart replaces it, and the empty initial value keeps CurrentListItems usable before that.
    /// </summary>
    private ReadOnlyObservableCollection<LongFormListItem> _observableListItems = new ReadOnlyObservableCollection<LongFormListItem>(new ObservableCollection<LongFormListItem>());
    /// <summary>
    /// Sorted plagiarism alert items, shown while the feed is in Plagiarism mode; replaced in
    /// OnStart like the main list.
    /// </summary>
    private ReadOnlyObservableCollection<LongFormListItem> _plagiarismListItems = new ReadOnlyObservableCollection<LongFormListItem>(new ObservableCollection<LongFormListItem>());
    /// <summary>
    /// Sorted writing expert alert items, shown while the feed is in WritingExpert mode; replaced
    /// in OnStart like the main list.
    /// </summary>
    private ReadOnlyObservableCollection<LongFormListItem> _writingExpertListItems = new ReadOnlyObservableCollection<LongFormListItem>(new ObservableCollection<LongFormListItem>());

    /// <summary>
    /// Holds the premium upgrade card item keyed by its Id; it is merged into the main list, and
    /// OnStop clears and disposes it.
    /// </summary>
    private readonly SourceCache<PremiumCardListItem, string> _premiumListItemSource;

    /// <summary>
    /// Main-feed alert items built from alerts in the selected category, keyed by the alert id
    /// string; SetCurrentAlert and OnSuggestionApplying look items up here.
    /// </summary>
    private readonly SourceCache<RenderableAlertListItem, string> _alertListItemSource;

    /// <summary>
    /// Plagiarism alert items, filled from alerts whose outcome is Plagiarism.
    /// </summary>
    private readonly SourceCache<RenderableAlertListItem, string> _plagiarismListItemSource;

    /// <summary>
    /// Writing expert alert items, filled from alerts matching IsWritingExpert.
    /// </summary>
    private readonly SourceCache<RenderableAlertListItem, string> _writingExpertListItemSource;
    /// <summary>
    /// Set to true when the premium card is dismissed; each change of it is one of the triggers
    /// that rebuild the premium card.
    /// </summary>
    private readonly ObservableProperty<bool> _premiumUpgradeCardDismissed;
    private readonly IAssistantWindowViewModel _assistantWindowViewModel;
    private readonly IFluidWindowViewModel _fluidWindowViewModel;
    private readonly IAlerts _alerts;
    private readonly IOptionsViewModelProvider _optionsViewModelProvider;
    private readonly IActiveCheckingContext _activeCheckingContext;
    private readonly ISDUIApplication _sduiApplication;
    private readonly LongFormCardProvider _longFormCardProvider;
    private readonly IDispatcher _dispatcher;
    private readonly ILongFormSettingsProvider _longFormSettingsProvider;
    private readonly IPremiumManager _premiumManager;
    private readonly IActiveGButtonController _activeGButtonController;
    private readonly IPremiumController _premiumController;
    private readonly IPremiumUpgradeCardProvider _premiumUpgradeCardProvider;
    private readonly IAuthManager _authManager;
    private readonly IHighlightsProvider _highlightsProvider;
    private readonly IBusinessMetricTracker _businessMetricTracker;
    private readonly IFeatureAvailabilityProvider _featureAvailabilityProvider;
    private readonly IHotkeyController _hotkeyController;
    /// <summary>
    /// Key that OnStart registers with the hotkey controller to close the assistant; the
    /// registration is disposed through the dispose bag.
    /// </summary>
    private readonly KeyboardKey _closeAssistantHotkey;

    /// <summary>
    /// Delay handed to _delayedCloseAssistant before the assistant closes itself when the main feed
    /// has nothing left to show.
    /// </summary>
    private const int _closeAssistantDelay = 3000;
    /// <summary>
    /// Delay handed to _delayedClosePostCopyPopup before the copy notification on a plagiarism card
    /// is hidden again.
    /// </summary>
    private const int _closePostCopyPopupDelay = 30_000;
    /// <summary>
    /// One comparer orders all three feeds, so items sort the same way in every mode.
    /// </summary>
    private readonly IComparer<LongFormListItem> _listItemComparer;
    /// <summary>
    /// Counts suggestions addressed per category; OnStart resets it, and CreateNoAlertsViewModel
    /// reads it for the default no-alerts view.
    /// </summary>
    private readonly ICategorySuggestionCounter _addressedSuggestionCounter;
    private readonly ITextLengthProvider _textLengthProvider;

    /// <summary>
    /// Each delayed action has its own scheduler, so cancelling one never affects the others;
    /// OnStop cancels all three.
    /// </summary>
    private readonly DelayedExecution _delayedCloseAssistant;
    private readonly DelayedExecution _delayedLoadAssistant;
    private readonly DelayedExecution _delayedClosePostCopyPopup;

    /// <summary>
    /// Lens categories computed once in the constructor; both the category counter and the
    /// categories view model are built from this list.
    /// </summary>
    private readonly List<OutcomeKind> _categoriesToShow;

    /// <summary>
    /// Tells SetCursorToAlert whether the user is typing, so the caret is not moved; OnStart starts
    /// it and OnStop stops it.
    /// </summary>
    private readonly TypingTracker _typingTracker;

    /// <summary>
    /// Starts true, and while it is true BatchIf holds list changes back; OnOpened and
    /// HideLoadingState set it false, and it is set true again whenever a loading view is shown.
    /// </summary>
    private readonly ObservableProperty<bool> _isLoading;
    /// <summary>
    /// Token read once in the constructor and passed to dispatcher calls, because reading Token
    /// from a disposed CancellationTokenSource throws.
    /// </summary>
    private readonly CancellationToken _setOutcomeScoresToken;

    /// <summary>
    /// Set first in OnStop, so outcome-score events that arrive later are ignored.
    /// </summary>
    private bool _disposed;
    private readonly IAssistantWindowBase _assistantWindow;

    private readonly IInProductOnboardingManager _inProductOnboardingManager;
    private readonly IDocumentRangeProcessingController _documentRangeProcessingController;
    private readonly IDomainAssistantViewModel _domainAssistantViewModel;
    private readonly IWebHelper _webHelper;
    private readonly IElementFocusInfo _elementFocusInfo;
    private readonly IBrand _brand;
    /// <summary>
    /// Throttle for upgrade requests, built from the premium controller's delay; it is only
    /// consulted when one-time-token upgrade links are enabled.
    /// </summary>
    private readonly ThrottleDispatcher _isUpgradeDisabled;

    private static readonly ILogger _logger = LoggingManager.GetLogger<LongFormAssistantUIController>();

    /// <summary>
    /// Raised by CloseAssistant after the popup has been hidden.
    /// </summary>
    public event Event? HideRequested;

    /// <summary>
    /// Position of the last selection in the current list; it is the base for next and previous
    /// navigation and for the arrow states, and it is updated on every selection event, even when
    /// the item is cleared.
    /// </summary>
    private Option<int> _lastSelectedItemIndex = Option<int>.None;
    /// <summary>
    /// Last selected item; a new selection is compared with it so that the cursor, highlight and
    /// viewed side effects run only once per item.
    /// </summary>
    private Option<LongFormListItem> _lastSelectedItem = Option<LongFormListItem>.None;
    /// <summary>
    /// Feed requested by the caller of OnStart; it is applied when the popup opens and when a
    /// session context arrives, and it makes BackToMainFeed switch the UI mode.
    /// </summary>
    private Option<FeedMode> _maybeForcedFeed = Option<FeedMode>.None;
    /// <summary>
    /// Category lens chosen by the user; None means all categories are shown.
    /// </summary>
    private Option<OutcomeKind> _selectedCategory = Option<OutcomeKind>.None;
    /// <summary>
    /// Created in OnStart; until then it is None, and most handlers do nothing.
    /// </summary>
    private Option<FeedViewModel> _maybeFeedViewModel = Option<FeedViewModel>.None;
    private Option<HeaderViewModel> _maybeHeaderViewModel = Option<HeaderViewModel>.None;
    /// <summary>
    /// The capable flags follow the server-driven entry points and decide which header buttons are
    /// offered; the enabled flags record whether the alert source is toggled on, so toggle calls
    /// are only made when the state actually changes.
    /// </summary>
    private bool _isPlagiarismCapable;
    private bool _isWritingExpertCapable;
    private bool _isPlagiarismEnabled;
    private bool _isWritingExpertEnabled;
    /// <summary>
    /// Stored in OnStart and only used when metrics are recorded.
    /// </summary>
    private AssistantShowSource _assistantShowSource;

    /// <summary>
    /// Chooses the list that matches the feed's mode: Plagiarism gives the plagiarism list,
    /// WritingExpert gives the writing expert list, and any other mode, or no feed at all, gives
    /// the main list.
    /// </summary>
    private ReadOnlyObservableCollection<LongFormListItem> CurrentListItems
    {
        get
        {
            return _maybeFeedViewModel.Map(vm => vm.FeedMode switch
            {
                FeedMode.Plagiarism => _plagiarismListItems,
                FeedMode.WritingExpert => _writingExpertListItems,
                _ => _observableListItems
            }).IfNone(_observableListItems);
        }
    }

    /// <summary>
    /// Makes the same choice for the sources, so id lookups and the closest-alert search stay in
    /// step with CurrentListItems.
    /// </summary>
    private SourceCache<RenderableAlertListItem, string> CurrentListItemSource
    {
        get
        {
            return _maybeFeedViewModel.Map(vm => vm.FeedMode switch
            {
                FeedMode.Plagiarism => _plagiarismListItemSource,
                FeedMode.WritingExpert => _writingExpertListItemSource,
                _ => _alertListItemSource
            }).IfNone(_alertListItemSource);
        }
    }

    /// <summary>
    /// Stores dependencies, builds helpers and subscribes to entry points, card actions and
    /// checking-context events; no view models exist until OnStart runs.
    /// </summary>
    public LongFormAssistantUIController(
        IAssistantWindowViewModel assistantWindowViewModel,
        IFluidWindowViewModel fluidWindowViewModel,
        IAlerts alerts,
        IOptionsViewModelProvider optionsViewModelProvider,
        IActiveCheckingContext activeCheckingContext,
        ISDUIApplication sduiApplication,
        ITextLengthProvider textLengthProvider,
        IAssetManager assetManager,
        IDispatcher dispatcher,
        ILongFormSettingsProvider longFormSettingsProvider,
        IHighlightsProvider highlightsProvider,
        ITaskRunner taskRunner,
        IPremiumManager premiumManager,
        IActiveGButtonController activeGButtonController,
        IAuthManager authManager,
        IBusinessMetricTracker businessMetricTracker,
        IFeatureAvailabilityProvider featureAvailabilityProvider,
        ICommonSettingsProvider commonSettingsProvider,
        IFeedbackController feedbackController,
        IHotkeyController hotkeyController,
        KeyboardKey closeAssistantHotkey,
        IAssistantWindowBase assistantWindow,
        IDomainAssistantViewModel domainAssistantViewModel,
        IInProductOnboardingManager inProductOnboardingManager,
        IDocumentRangeProcessingController documentRangeProcessingController,
        IClipboard clipboard,
        IElementFocusInfo elementFocusInfo,
        IBrand brand)
    {
        _brand = brand;
        // Throttle delay comes from the premium controller, read through the premiumManager
        // parameter.
        _isUpgradeDisabled = new ThrottleDispatcher(taskRunner, premiumManager.PremiumController.UpgradeThrottleDelayInMS);
        _assistantWindowViewModel = assistantWindowViewModel;
        _fluidWindowViewModel = fluidWindowViewModel;
        _alerts = alerts;
        _optionsViewModelProvider = optionsViewModelProvider;
        _activeCheckingContext = activeCheckingContext;
        _sduiApplication = sduiApplication;
        _textLengthProvider = textLengthProvider;
        _highlightsProvider = highlightsProvider;
        _dispatcher = dispatcher;
        _authManager = authManager;
        _assistantWindow = assistantWindow;
        _inProductOnboardingManager = inProductOnboardingManager;
        _documentRangeProcessingController = documentRangeProcessingController;
        _domainAssistantViewModel = domainAssistantViewModel;
        _premiumController = premiumManager.PremiumController;
        _premiumUpgradeCardProvider = premiumManager.PremiumUpgradeCardProvider;
        // GetCategoriesToShow reads _authManager, so this call must stay below the line that
        // assigns it.
        _categoriesToShow = GetCategoriesToShow();

        // Built over the same category list so that addressed counts match the lenses shown.
        _addressedSuggestionCounter = new CategorySuggestionCounter(_categoriesToShow);

        _premiumManager = premiumManager;

        // Control provider built with an empty native control factory and handed to the card
        // provider below.
        var controlProvider = new SDUIControlProvider(assetManager, new EmptySDUINativeControlFactory(), featureAvailabilityProvider);
        _webHelper = new WebHelper(commonSettingsProvider.PreferredBrowser);
        // One handler serves both action roles of the card provider and raises the navigation,
        // details, apply and copy events subscribed below.
        var longFormActionsHandler = new LongFormActionsHandler(
            _alerts,
            feedbackController,
            activeCheckingContext,
            businessMetricTracker,
            _addressedSuggestionCounter,
            _webHelper,
            _premiumManager,
            clipboard,
            featureAvailabilityProvider,
            taskRunner);
        _longFormSettingsProvider = longFormSettingsProvider;
        _activeGButtonController = activeGButtonController;
        _businessMetricTracker = businessMetricTracker;
        _featureAvailabilityProvider = featureAvailabilityProvider;
        _hotkeyController = hotkeyController;
        _closeAssistantHotkey = closeAssistantHotkey;
        _listItemComparer = new LongFormListItemComparer();

        _delayedCloseAssistant = new DelayedExecution(taskRunner);
        _delayedLoadAssistant = new DelayedExecution(taskRunner);
        _delayedClosePostCopyPopup = new DelayedExecution(taskRunner);

        // Tracks typing from the active context's text changes.
        _typingTracker = new TypingTracker(activeCheckingContext.TextChanges, taskRunner);

        // All four sources key their items by the item's Id string.
        _premiumListItemSource = new SourceCache<PremiumCardListItem, string>(item => item.Id);
        _alertListItemSource = new SourceCache<RenderableAlertListItem, string>(item => item.Id);
        _plagiarismListItemSource = new SourceCache<RenderableAlertListItem, string>(item => item.Id);
        _writingExpertListItemSource = new SourceCache<RenderableAlertListItem, string>(item => item.Id);

        _premiumUpgradeCardDismissed = new ObservableProperty<bool>(false);
        // Loading starts as true, so list changes stay batched until the assistant reports that it
        // has opened.
        _isLoading = new ObservableProperty<bool>(true);

        _longFormCardProvider = new LongFormCardProvider(controlProvider, longFormActionsHandler, longFormActionsHandler);

        // Disposing the bag undoes these three subscriptions and also disposes the actions
        // handler.
        _disposeBag.Add(
            SubscribeToSduiChanges(sduiApplication),
            SubscribeToCardActionHandler(longFormActionsHandler),
            SubscribeToActiveCheckingContext(activeCheckingContext),
            longFormActionsHandler
        );

        _setOutcomeScoresToken = _setOutcomeScoresCancellationTokenSource.Token;
        _elementFocusInfo = elementFocusInfo;
    }

    /// <summary>
    /// Follows two server-driven entry points: a present entry counts as true and a removed one as
    /// false. The flags are always stored, but the header buttons are only updated while the feed
    /// is in Main mode; in other modes BackToMainFeed applies the stored flags later.
    /// </summary>
    private IDisposable SubscribeToSduiChanges(ISDUIApplication sduiApplication)
    {
        var plagiarismEntryPointsSub = createEntryPointSubscription(SDUIEntryPointName.BasicPlagiarism,
            value =>
            {
                _isPlagiarismCapable = value;
                _maybeFeedViewModel.Iter(feedVm =>
                {
                    if (feedVm.FeedMode == FeedMode.Main)
                    {
                        _maybeHeaderViewModel.Iter(vm =>
                            {
                                vm.IsPlagiarismVisible = value;
                            }
                        );
                        // The plagiarism button may just have become visible, so the onboarding
                        // step is tried again.
                        TryShowPlagiarismOnboarding();
                    }
                });
            });

        var writingExpertEntryPointSub = createEntryPointSubscription(SDUIEntryPointName.WritingExpert,
            value =>
            {
                _isWritingExpertCapable = value;
                _maybeFeedViewModel.Iter(feedVm =>
                {
                    if (feedVm.FeedMode == FeedMode.Main)
                    {
                        _maybeHeaderViewModel.Iter(vm =>
                            {
                                vm.IsWritingExpertVisible = value;
                            }
                        );
                    }
                }
                );
            });

        // Returns a single disposable that ends both entry-point subscriptions.
        return Create(() =>
        {
            plagiarismEntryPointsSub.Dispose();
            writingExpertEntryPointSub.Dispose();
        });

        // Watch emits only changes for the given key; every reason except Remove, such as add or
        // update, counts as available.
        IDisposable createEntryPointSubscription(SDUIEntryPointName entryPointName, Action<bool> action)
        {
            return sduiApplication.EntryPoints.Connect()
                .Watch(entryPointName)
                .Select(change => change.Reason != ChangeReason.Remove)
                .Subscribe(action);
        }
    }

    /// <summary>
    /// Attaches the handler's events and returns a disposable that detaches the same methods.
    /// </summary>
    private IDisposable SubscribeToCardActionHandler(LongFormActionsHandler actionsHandler)
    {
        actionsHandler.NextCardRequested += OnNextCardRequested;
        actionsHandler.PrevCardRequested += OnPrevCardRequested;
        actionsHandler.DetailsRequested += OnDetailsRequested;
        actionsHandler.SuggestionApplying += OnSuggestionApplying;
        actionsHandler.SuggestionApplied += OnSuggestionApplied;
        actionsHandler.TextCopied += OnTextCopied;

        return Create(() =>
        {
            actionsHandler.NextCardRequested -= OnNextCardRequested;
            actionsHandler.PrevCardRequested -= OnPrevCardRequested;
            actionsHandler.DetailsRequested -= OnDetailsRequested;
            actionsHandler.SuggestionApplying -= OnSuggestionApplying;
            actionsHandler.SuggestionApplied -= OnSuggestionApplied;
            actionsHandler.TextCopied -= OnTextCopied;
        });
    }

    /// <summary>
    /// Attaches to checking-context events through local functions and returns a disposable that
    /// detaches them.
    /// </summary>
    private IDisposable SubscribeToActiveCheckingContext(IActiveCheckingContext activeCheckingContext)
    {
        activeCheckingContext.AsyncCheckProgress += OnAsyncCheckProgress;
        activeCheckingContext.AsyncCheckFinished += OnAsyncCheckFinished;
        activeCheckingContext.DocumentRangeModeChanged += OnDocumentRangeModeChanged;
        activeCheckingContext.SessionContextChanged += OnSessionContextChanged;

        return Create(() =>
        {
            activeCheckingContext.AsyncCheckProgress -= OnAsyncCheckProgress;
            activeCheckingContext.AsyncCheckFinished -= OnAsyncCheckFinished;
            activeCheckingContext.DocumentRangeModeChanged -= OnDocumentRangeModeChanged;
            activeCheckingContext.SessionContextChanged -= OnSessionContextChanged;
        });

        // Only a started writing expert check, arriving while writing expert is enabled and
        // loading is still shown, switches the loading view to its first-load mode.
        void OnAsyncCheckProgress(AsyncCheckProgress res)
        {
            if (_isWritingExpertEnabled &&
                _isLoading.Value &&
                (res.Check == AsyncCheck.WritingExpert && res.Progress == AsyncCheckProgressType.Started))
            {
                _maybeFeedViewModel.Iter(vm =>
                {
                    vm.LoadingViewModel = CreateLoadingViewModel(LoadingViewModel.Mode.WritingExpertFirstLoad);
                });
            }
        }

        // Any finished check ends the loading state. On an error, the no-alerts area is replaced
        // by an error view whose extra action goes back to the main feed and whose retry restarts
        // the check for the current feed.
        void OnAsyncCheckFinished(AsyncCheckResult result)
        {
            HideLoadingState();
            result.Error.Iter(error =>
            {
                _maybeFeedViewModel.Iter(
                    vm =>
                    {
                        vm.NoAlertsViewModel =
                            CreateErrorViewModel(
                                error.AllowRetry,
                                error.Title,
                                error.Description);
                        vm.NoAlertsViewModel.ExtraActionClicked += BackToMainFeed;
                        // TryAgain takes its argument by ref, so the lambda passes the captured
                        // view model variable.
                        vm.NoAlertsViewModel.TryAgainClicked += () => { TryAgain(ref vm); };
                    }
                );
            });
        }

        // Only the main feed's long-document no-alerts view depends on the page range, so that is
        // the only case recomputed.
        void OnDocumentRangeModeChanged(DocumentRangeMode _)
        {
            _maybeFeedViewModel.Iter(feedViewModel =>
            {
                if (feedViewModel.FeedMode == FeedMode.Main && feedViewModel.NoAlertsViewModel != null && feedViewModel.NoAlertsViewModel.NoAlertsMode == NoAlertsViewModel.Mode.LongWordDocument)
                {
                    UpdateContentVisibility(feedViewModel.ListItems.Count);
                }
            });
        }

        // Waits for a session context before opening a forced plagiarism or writing expert feed,
        // then detaches itself so this happens once. A forced Main feed only detaches; a None
        // context or no forced feed leaves the handler attached.
        void OnSessionContextChanged(Option<SessionContext> context)
        {
            _maybeForcedFeed.Iter(feedMode =>
                {
                    context.Iter(ctx =>
                     {
                         switch (feedMode)
                         {
                             case FeedMode.WritingExpert:
                                 OnWritingExpertClicked();
                                 break;
                             case FeedMode.Plagiarism:
                                 OnPlagiarismClicked();
                                 break;
                         }
                         activeCheckingContext.SessionContextChanged -= OnSessionContextChanged;
                     });
                }
            );
        }
    }

    /// <summary>
    /// Runs when the popup reports that it opened; clearing loading releases the batched list
    /// changes. A forced feed sets its mode and a fresh loading view, and marks loading again.
    /// </summary>
    private void OnOpened()
    {
        _isLoading.Set(false);

        _maybeForcedFeed.Iter(feedMode =>
        {
            _maybeFeedViewModel.Iter(vm =>
            {
                vm.FeedMode = feedMode;
                vm.NoAlertsViewModel = null;
                vm.LoadingViewModel = CreateLoadingViewModel();

                _isLoading.Set(true);
            });
        }
    );

        // WaitForItemsUpdate is deferred through _delayedLoadAssistant, so OnStop can cancel it if
        // the assistant closes first.
        _delayedLoadAssistant.ScheduleExecution(WaitForItemsUpdate, 10).DontAwait();
    }

    /// <summary>
    /// Ends the initial loading view and lets UpdateContentVisibility choose between the list and a
    /// no-alerts view, using the total from the active button's alert counts; then records that the
    /// assistant is ready.
    /// </summary>
    private void WaitForItemsUpdate()
    {
        _maybeFeedViewModel.Iter(feedViewModel =>
        {
            feedViewModel.LoadingViewModel = null;
            UpdateContentVisibility(_activeGButtonController.Context.ActiveGButtonViewModel.AlertCounts.Total);
            TrackAssistantReady();
        });
    }

    /// <summary>
    /// Card arrow handlers move the selection one step from the stored index.
    /// </summary>
    private void OnNextCardRequested()
    {
        SetCurrentListItem(selectedItemIndex => selectedItemIndex + 1);
    }

    private void OnPrevCardRequested()
    {
        SetCurrentListItem(selectedItemIndex => selectedItemIndex - 1);
    }

    /// <summary>
    /// Applies the offset to the last selected index, and does nothing if no index is stored. A
    /// target outside the list makes ElementAtOrDefault return null, which becomes None and clears
    /// the selection; for example, with 4 items and index 3, next asks for index 4 and the
    /// selection is cleared.
    /// </summary>
    private void SetCurrentListItem(Func<int, int> getNewItemIndex)
    {
        _lastSelectedItemIndex
            .Map(index => Prelude.Optional(CurrentListItems.ElementAtOrDefault(getNewItemIndex(index))))
            .Iter(SetCurrentListItem);
    }

    /// <summary>
    /// Opens the assistant for one session: hides or shows alert groups, builds the list pipelines
    /// and view models, shows the popup, wires events and the close hotkey, and picks the first
    /// selection. OnStop reverses these steps.
    /// </summary>
    internal void OnStart(AssistantShowSource assistantShowSource, Option<RenderableAlert> maybeInitialAlert, Option<FeedMode> feedMode, bool withAdvancedIssues)
    {
        _businessMetricTracker.LongFormStart();
        _assistantShowSource = assistantShowSource;

        // Each alert visibility change made here is reversed by a matching call in OnStop.
        _alerts.HideStandWithUkraine();

        _alerts.HideKhTermDetailsAlerts();
        _alerts.ShowMutedAlerts();
        // The options button is disabled while the assistant is open; OnStop enables it again.
        _assistantWindowViewModel.SetOptionsButtonStatus(false);
        // Counts restart for the new session; the next statement builds the three list pipelines,
        // which must exist before CreateFeedViewModel receives them.
        _addressedSuggestionCounter.Reset();
        (_observableListItems, var premiumItemChanges, _plagiarismListItems, _writingExpertListItems) = GetObservableListItems();
        HeaderViewModel headerViewModel = CreateHeaderViewModel();
        DocumentRangeToastViewModel? documentRangeToastViewModel = CreateDocumentRangeToastViewModel();
        DocumentRangeStatusViewModel? documentRangeStatusViewModel = CreateDocumentRangeStatusViewModel();
        CategoriesViewModel categoriesViewModel = CreateCategoriesViewModel();
        FeedFooterViewModel footerViewModel = CreateFooterViewModel();
        // CreateFeedViewModel calls UpdateContentVisibility, but on a first start
        // _maybeFeedViewModel is still None at that point, so that call changes nothing.
        FeedViewModel feedViewModel = CreateFeedViewModel(
            headerViewModel,
            documentRangeToastViewModel,
            documentRangeStatusViewModel,
            categoriesViewModel,
            footerViewModel,
            premiumItemChanges,
            _observableListItems,
            _plagiarismListItems,
            _writingExpertListItems);

        // The header and feed are stored only here, so handlers that ran earlier saw None.
        _maybeHeaderViewModel = headerViewModel;
        _maybeFeedViewModel = feedViewModel;
        _maybeForcedFeed = feedMode;

        // The initial content is a loading view when the active button reports alerts; otherwise
        // the default no-alerts view is shown at once.
        if (_activeGButtonController.Context.ActiveGButtonViewModel.AlertCounts.Total > 0)
        {
            feedViewModel.LoadingViewModel = CreateLoadingViewModel(LoadingViewModel.Mode.Default);
        }
        else
        {
            feedViewModel.NoAlertsViewModel = CreateNoAlertsViewModel(NoAlertsViewModel.Mode.Default);
        }

        _assistantWindowViewModel.AssistantContent = feedViewModel;
        _assistantWindowViewModel.ShowAssistantPopup(AssistantPopupType.Default);

        TrackShowAssistantPopup();

        // The button-click metric is recorded only when the popup was opened by a left click on
        // the active button.
        if (assistantShowSource is AssistantShowSource.ActiveButtonLeftClick)
        {
            TrackGButtonOpenAssistantClick();
        }

        // These handlers are detached by the disposable added to the bag just below.
        feedViewModel.SelectionChanged += OnSelectionChanged;
        headerViewModel.BackClicked += BackToMainFeed;
        _assistantWindowViewModel.AssistantOpened += OnOpened;

        // The hotkey callback marshals the close onto the dispatcher with InvokeAsync.
        IDisposable? hotkeySubscription = _hotkeyController.AddHotkey(_closeAssistantHotkey, () => _dispatcher.InvokeAsync(() =>
        {
            CloseAssistant(CloseAssistantReason.KeyboardExit);
        }));

        _disposeBag.Add(Disposable.Create(() =>
        {
            feedViewModel.SelectionChanged -= OnSelectionChanged;
            headerViewModel.BackClicked -= BackToMainFeed;
            _assistantWindowViewModel.AssistantOpened -= OnOpened;

            // AddHotkey's result is nullable, hence the conditional dispose.
            hotkeySubscription?.Dispose();
        }));

        // With advanced issues, the first premium card item is selected, if there is one.
        // Otherwise the given alert, or else the alert closest to the selection, is selected; if
        // neither exists, the first premium card is only reported as shown.
        if (withAdvancedIssues)
        {
            var maybeItemToSelect = _premiumListItemSource.Items.HeadOrNone<LongFormListItem>();

            SetCurrentListItem(maybeItemToSelect);
        }
        else
        {
            // Match keeps the initial alert when it is Some and otherwise computes the closest
            // alert.
            Option<RenderableAlert> maybeActiveAlert = maybeInitialAlert
                .Match(_ => maybeInitialAlert, GetClosestToSelectionRange);

            maybeActiveAlert.Iter(SetCurrentAlert);
            maybeActiveAlert.IfNone(() =>
            {
                ReportPremiumCardShownIfApplicable(_premiumListItemSource.Items.HeadOrNone<LongFormListItem>());
            });
        }

        // Typing tracking starts last, after the first selection has been set.
        _typingTracker.Start();
    }

    /// <summary>
    /// Sends the show metric with the per-category counts from the active button and the session id
    /// as an Option.
    /// </summary>
    private void TrackShowAssistantPopup()
    {
        var counts = _activeGButtonController.Context.ActiveGButtonViewModel.AlertCounts;
        _businessMetricTracker.AssistantShow(
            counts.Total,
            _assistantShowSource,
            UiTypeExtended.Classic,
            _activeCheckingContext.SessionContext.Map(x => x.SessionId.Value),
            counts.Engagement,
            counts.StyleGuide,
            counts.Clarity,
            counts.Delivery,
            counts.Correctness,
            false,
            IsLongWordDocumentPagingEnabled(),
            _elementFocusInfo.Info.PluginInstanceId);
    }

    /// <summary>
    /// Sends the same counts as the show metric, with the session id and plugin instance id
    /// unwrapped to null when they are absent.
    /// </summary>
    private void TrackGButtonOpenAssistantClick()
    {
        var counts = _activeGButtonController.Context.ActiveGButtonViewModel.AlertCounts;
        _businessMetricTracker.GButtonOpenAssistantClicked(
            totalAlertCount: counts.Total,
            UiTypeExtended.Classic,
            engagementAlertCount: counts.Engagement,
            styleGuideAlertCount: counts.StyleGuide,
            clarityAlertCount: counts.Clarity,
            deliveryAlertCount: counts.Delivery,
            correctnessAlertCount: counts.Correctness,
            _activeGButtonController.Context.ActiveGButtonViewModel.IsEmotionDetectedState,
            _activeCheckingContext.SessionContext.Map(x => x.SessionId.Value).IfNoneUnsafe((string?)null),
            _elementFocusInfo.Info.PluginInstanceId.IfNoneUnsafe((string?)null));
    }

    /// <summary>
    /// Counts are read on the calling thread before the background dispatch, so the metric reports
    /// the counts as they were when the assistant became ready.
    /// </summary>
    private void TrackAssistantReady()
    {
        var counts = _activeGButtonController.Context.ActiveGButtonViewModel.AlertCounts;
        _dispatcher.InvokeAsyncBackground(() =>
        {
            _businessMetricTracker.AssistantReady(
                counts.Total,
                _assistantShowSource,
                counts.Engagement,
                false,
                UiTypeExtended.Classic,
                _activeCheckingContext.SessionContext.Map(x => x.SessionId.Value),
                counts.StyleGuide,
                counts.Clarity,
                counts.Delivery,
                counts.Correctness,
                AssistantFeature.Classic);
        });
    }

    /// <summary>
    /// Tears down the session started by OnStart; the order of steps matters, as the comments below
    /// explain.
    /// </summary>
    internal void OnStop()
    {
        // Marked disposed before cancelling, so outcome-score events arriving from now on return
        // early.
        _disposed = true;
        _setOutcomeScoresCancellationTokenSource.Cancel();
        _setOutcomeScoresCancellationTokenSource.Dispose();
        _typingTracker.Stop();
        // Pending auto-close, copy-popup and load actions must not fire after the teardown.
        _delayedCloseAssistant.CancelScheduled();
        _delayedClosePostCopyPopup.CancelScheduled();
        _delayedLoadAssistant.CancelScheduled();

        // Clearing the selection with None reports no premium card.
        SetCurrentListItem(Option<LongFormListItem>.None);
        DisablePlagirarism();
        DisableWritingExpert();
        _assistantWindowViewModel.SetOptionsButtonStatus(true);
        _assistantWindowViewModel.HideAssistantPopup();
        // Removing the filter and the next calls undo the alert visibility changes made in
        // OnStart.
        _alerts.FilterAlerts(Option<Func<Alert, bool>>.None);
        _alerts.HideMutedAlerts();
        _alerts.HideOnlyHiddenAlerts();
        _alerts.ShowStandWithUkraine();
        _alerts.ShowKhTermDetailsAlerts();
        _premiumListItemSource.Clear();
        _premiumListItemSource.Dispose();
        // Disposing the bag detaches every handler and ends every subscription gathered since the
        // constructor.
        _disposeBag.Dispose();

        _businessMetricTracker.LongFormEnd();
        // TrySendWritingExpertFeedback still sees the stored feed, so feedback is sent if the
        // assistant closes while the writing expert feed is shown.
        TrySendWritingExpertFeedback(WritingExpertStage.Closed);
    }

    /// <summary>
    /// Selects the list item of an alert clicked in the text.
    /// </summary>
    internal void OnTextAlertClicked(RenderableAlert alert)
    {
        SetCurrentAlert(alert);
    }

    /// <summary>
    /// Returns the last selected item's alert, or None when nothing is selected or a premium card
    /// is selected.
    /// </summary>
    internal Option<RenderableAlert> GetLastSelectedAlert()
    {
        return _lastSelectedItem.Bind(item => item is RenderableAlertListItem renderableItem
            ? Option<RenderableAlert>.Some(renderableItem.Alert)
            : Option<RenderableAlert>.None);
    }

    /// <summary>
    /// Same lookup as GetLastSelectedAlert, used by the category handler.
    /// </summary>
    private Option<RenderableAlert> GetCurrentlySelectedAlert()
    {
        return _lastSelectedItem.Bind(item => item is RenderableAlertListItem renderableItem
            ? Option<RenderableAlert>.Some(renderableItem.Alert)
            : Option<RenderableAlert>.None);
    }

    /// <summary>
    /// Only suggestions applied from the panel move the selection. For a text alert found in the
    /// main source, with a stored index, the next item is selected when it is an alert and lies
    /// before the last item, and otherwise the last item is selected. With 5 items and index 2,
    /// index 3 is chosen; with index 3, the last item, index 4, is chosen. Other suggestion
    /// contexts throw.
    /// </summary>
    private void OnSuggestionApplying(Suggestion suggestion, SuggestionApplyOrigin applyOrigin)
    {
        if (applyOrigin != SuggestionApplyOrigin.Panel)
        {
            return;
        }

        switch (suggestion.Context)
        {
            case SuggestionContextTextAlert textAlert:
                {
                    // The applied alert is looked up in the main source, while the next item is
                    // taken from whichever list is current.
                    _alertListItemSource.Lookup(textAlert.Context.Id.Value)
                        .ToOption()
                        .Iter(item =>
                        {
                            _lastSelectedItemIndex
                                .Iter(lastIndex =>
                                {
                                    var nextIndex = lastIndex + 1;
                                    if (CurrentListItems.Count - 1 > nextIndex &&
                                        CurrentListItems.ElementAt(nextIndex) is RenderableAlertListItem nextTextAlert)
                                    {
                                        SetCurrentListItem(nextTextAlert);
                                    }
                                    else if (CurrentListItems.Count != 0 && CurrentListItems.ElementAt(CurrentListItems.Count - 1) is RenderableAlertListItem lastTextAlert)
                                    {
                                        SetCurrentListItem(lastTextAlert);
                                    }
                                });
                        });
                }
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Shows the learn-more card for the alert; the header gets a back button and a title built
    /// from the alert's fields, and its other buttons are hidden.
    /// </summary>
    private void OnDetailsRequested(RenderableAlert alert)
    {
        _maybeFeedViewModel.Iter(vm => vm.LearnMoreViewModel = new LearnMoreCardViewModel(alert));

        _maybeHeaderViewModel.Iter(vm =>
        {
            vm.IsBackButtonVisible = true;
            vm.IsPerformanceScoreVisible = false;
            vm.Title = ConstructCardTitle(alert.Fields);
            vm.IsBetaBadgeVisible = false;
            vm.IsPlagiarismVisible = false;
            vm.IsWritingExpertVisible = false;
        });

        _businessMetricTracker.LearnMoreClick(UiTypeWithInline.Classic);
    }

    /// <summary>
    /// Shows the server-driven performance score card in place of the no-alerts view and sets the
    /// header for that view.
    /// </summary>
    private void OnPerformanceScoreClicked()
    {
        _maybeFeedViewModel.Iter(vm =>
        {
            if (vm.NoAlertsViewModel != null)
            {
                // A pending auto-close would otherwise close the assistant while the score card is
                // on screen.
                _delayedCloseAssistant.CancelScheduled();
            }
        });

        var performanceScoreCardViewModel = new PerformanceScoreCardViewModel();
        // Watches the global part named AssistantContent; when that part is removed the card
        // content becomes null, and updates are applied on the dispatcher.
        var sub = _sduiApplication.GlobalParts.Connect()
            .Choose(part => Option<SDUIGlobalPart>.Some(part), component => component.Name is ComponentNameKnown knownName ? knownName.Value : (ComponentKnownName)(-1))
            .Watch(ComponentKnownName.AssistantContent)
            .Select(change => change.Reason == ChangeReason.Remove ? Option<SDUIGlobalPart>.None : change.Current)
            .ObserveOn(_dispatcher)
            .Select(maybePart => maybePart.Map(part => part.Content.Value))
            .Subscribe(maybeCard =>
            {
                performanceScoreCardViewModel.Content = maybeCard.IfNoneUnsafe((FrameworkElement?)null);
            });
        _disposeBag.Add(sub);

        // The no-alerts view is removed so the score card is the only content;
        // UpdateContentVisibility skips its work while this card is shown.
        _maybeFeedViewModel.Iter(vm => {
            vm.NoAlertsViewModel = null;
            vm.PerformanceScoreViewModel = performanceScoreCardViewModel;
        });
        _maybeHeaderViewModel.Iter(vm => {
            vm.IsBackButtonVisible = true;
            vm.IsPerformanceScoreVisible = false;
            vm.Title = Assistant_Header_PerformanceScore;
            vm.IsBetaBadgeVisible = true;
        });

        _businessMetricTracker.PerformanceScoreClicked();
    }

    /// <summary>
    /// After a suggestion is applied, the caret moves to the start of its alert unless the user is
    /// typing; other contexts throw.
    /// </summary>
    private void OnSuggestionApplied(Suggestion suggestion)
    {
        switch (suggestion.Context)
        {
            case SuggestionContextTextAlert textAlert:
                SetCursorToAlert(RenderableAlert.TextAlert(textAlert.Context), AlertRelativePosition.Start);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Only a selected plagiarism item shows the copy notification, and hiding it is scheduled
    /// after _closePostCopyPopupDelay.
    /// </summary>
    private void OnTextCopied()
    {
        _lastSelectedItem.Iter(item =>
        {
            if (item is PlagiarismAlertListItem plagiarismItem)
            {
                plagiarismItem.ShowCopyNotification();
                _delayedClosePostCopyPopup.ScheduleExecution(plagiarismItem.HideCopyNotification, _closePostCopyPopupDelay).DontAwait();
            }
        });
    }

    /// <summary>
    /// Reacts to the feed's selection. Alert and premium items run their side effects only when
    /// they differ from the last selection, and the index is stored in either case. A cleared
    /// selection removes the highlight and forgets the item but keeps the reported index.
    /// </summary>
    private void OnSelectionChanged(Option<LongFormListItem> maybeItem, int itemIndex)
    {
        maybeItem.Match(item =>
        {
            switch (item)
            {
                case RenderableAlertListItem renderableAlertItem:
                    // Moving the caret, marking the alert viewed and highlighting it happen once
                    // per newly selected alert.
                    if (_lastSelectedItem != maybeItem)
                    {
                        _alerts.HideOnlyHiddenAlerts();
                        SetCursorToAlert(renderableAlertItem.Alert, AlertRelativePosition.Start);

                        _alerts.Viewed(renderableAlertItem.Alert, FeedbackOrigin.UiScroll);
                        _fluidWindowViewModel.HighlightAlert(renderableAlertItem.Alert, true);
                        _lastSelectedItem = maybeItem;

                        // Arrow states come from the index inside the current list; see
                        // IsSuggestionNextArrowEnabled.
                        renderableAlertItem.IsNextArrowEnabled = IsSuggestionNextArrowEnabled(itemIndex);
                        renderableAlertItem.IsPreviousArrowEnabled = IsSuggestionPreviousArrowEnabled(itemIndex);
                    }

                    // The index is stored even when the same item is reported again.
                    _lastSelectedItemIndex = itemIndex;
                    break;
                case PremiumCardListItem premiumCardListItem:
                    if (_lastSelectedItem != maybeItem)
                    {
                        _fluidWindowViewModel.HighlightAlert(Option<RenderableAlert>.None, true);

                        // The premium card's next arrow depends on the main list only.
                        premiumCardListItem.IsNextArrowEnabled = IsPremiumNextArrowEnabled(_observableListItems);

                        _lastSelectedItem = maybeItem;
                    }

                    _lastSelectedItemIndex = itemIndex;
                    break;
                // Other item kinds only hide the only-hidden alerts; the stored item and index
                // stay as they were.
                default:
                    _alerts.HideOnlyHiddenAlerts();
                    break;
            }
        }, () =>
        {
            _fluidWindowViewModel.HighlightAlert(Option<RenderableAlert>.None, true);
            _alerts.HideOnlyHiddenAlerts();
            _lastSelectedItem = Option<LongFormListItem>.None;
            _lastSelectedItemIndex = itemIndex;
        });
    }

    /// <summary>
    /// Returns from plagiarism, writing expert, learn-more or performance score views to the main
    /// feed, turns the extra alert sources off, removes the filter and restores the header.
    /// </summary>
    private void BackToMainFeed()
    {
        // Feedback is sent first, because it is only sent while FeedMode is still WritingExpert,
        // and the feed is switched to Main further down.
        TrySendWritingExpertFeedback(WritingExpertStage.Closed);

        DisablePlagirarism();
        DisableWritingExpert();
        _alerts.FilterAlerts(Option<Func<Alert, bool>>.None);
        _maybeFeedViewModel.Iter(vm =>
        {
            vm.LearnMoreViewModel = null;
            vm.LoadingViewModel = null;
            vm.FeedMode = FeedMode.Main;
            vm.FooterViewModel.Content = null;
            // When the score card is removed, visibility is recomputed, since
            // UpdateContentVisibility did nothing while the card was shown.
            if (vm.PerformanceScoreViewModel != null)
            {
                vm.PerformanceScoreViewModel = null;
                UpdateContentVisibility(_activeGButtonController.Context.ActiveGButtonViewModel.AlertCounts.Total);
            }
        });
        _maybeHeaderViewModel.Iter(vm =>
        {
            // Header buttons come back according to the stored capable flags from the entry-point
            // subscriptions.
            vm.IsPlagiarismVisible = _isPlagiarismCapable;
            vm.IsPlagiarismHeaderVisible = false;
            vm.IsWritingExpertVisible = _isWritingExpertCapable;
            vm.IsBackButtonVisible = false;
            vm.IsPerformanceScoreVisible = true;
            vm.Title = string.Empty;
            vm.IsBetaBadgeVisible = false;

            // Selects the alert closest to the text selection; if there is none, selects index 0,
            // which only works when an index is stored.
            GetClosestToSelectionRange().BiIter(SetCurrentAlert, _ =>
            {
                SetCurrentListItem(__ => 0);
            });
        });
        // A session started with a forced feed also switches the domain UI mode to Assistant when
        // going back.
        _maybeForcedFeed.Iter(_ =>
        {
            _domainAssistantViewModel.SwitchUiMode(UIMode.Assistant);
        });
    }

    /// <summary>
    /// The flag guard means TogglePlagiarism(false) is only called when plagiarism is on;
    /// DisableWritingExpert below works the same way.
    /// </summary>
    private void DisablePlagirarism()
    {
        if (_isPlagiarismEnabled)
        {
            _alerts.TogglePlagiarism(false);
            _isPlagiarismEnabled = false;
        }
    }

    private void DisableWritingExpert()
    {
        if (_isWritingExpertEnabled)
        {
            _alerts.ToggleWritingExpert(false);
            _isWritingExpertEnabled = false;
        }
    }

    /// <summary>
    /// Retries the feed that failed: plagiarism and writing expert are turned off and on again
    /// behind a loading view, and writing expert also sends retry feedback first. In other modes
    /// only the error view is removed.
    /// </summary>
    private void TryAgain(ref FeedViewModel feedViewModel)
    {
        feedViewModel.NoAlertsViewModel = null;

        switch (feedViewModel.FeedMode)
        {
            case FeedMode.Plagiarism:
                feedViewModel.LoadingViewModel = CreateLoadingViewModel(LoadingViewModel.Mode.PlagiarismFirstLoad);
                _isLoading.Set(true);
                DisablePlagirarism();
                EnablePlagiarism();
                break;
            case FeedMode.WritingExpert:
                TrySendWritingExpertFeedback(WritingExpertStage.Retry);
                feedViewModel.LoadingViewModel = CreateLoadingViewModel(LoadingViewModel.Mode.WritingExpertRetry);
                _isLoading.Set(true);
                DisableWritingExpert();
                EnableWritingExpert();
                break;
        }
    }

    /// <summary>
    /// Sends writing expert feedback only while the feed is in WritingExpert mode and a suggestions
    /// view model exists.
    /// </summary>
    private void TrySendWritingExpertFeedback(WritingExpertStage stage)
    {
        _maybeFeedViewModel.Iter(vm =>
        {
            if (vm.FeedMode == FeedMode.WritingExpert)
            {
                var maybeSugVm = _alerts.SuggestionsViewModel;
                maybeSugVm.Iter(svm =>
                    svm.SendWritingExpertFeedback(stage));
            }
        });
    }

    /// <summary>
    /// More than one item is needed, for example the premium card plus one alert.
    /// </summary>
    private bool IsPremiumNextArrowEnabled(ReadOnlyObservableCollection<LongFormListItem> currentItems)
    {
        return currentItems.Count > 1;
    }

    /// <summary>
    /// While the user is typing the caret is left alone, so the selection does not pull the caret
    /// away from the typing position.
    /// </summary>
    private void SetCursorToAlert(RenderableAlert alert, AlertRelativePosition relativePosition)
    {
        if (!_typingTracker.IsUserTyping)
        {
            _alerts.SetCurrentAlert(alert, relativePosition);
        }
    }

    /// <summary>
    /// Looks the alert up by its id string in the source for the current feed; if it is not there,
    /// None is passed on and the selection is cleared.
    /// </summary>
    private void SetCurrentAlert(RenderableAlert alert)
    {
        _maybeFeedViewModel.Iter(feedViewModel =>
        {
            var listItem = CurrentListItemSource.Lookup(alert.Id.Value).ToOption();

            SetCurrentListItem(listItem.Map(item => (LongFormListItem)item));
        });
    }

    /// <summary>
    /// Sets the feed's selected item, with null for None, and reports a premium card when one
    /// becomes selected.
    /// </summary>
    private void SetCurrentListItem(Option<LongFormListItem> listItem)
    {
        _maybeFeedViewModel.Iter(feedViewModel =>
        {
            feedViewModel.SelectedListItem = listItem.IfNoneUnsafe((LongFormListItem?)null);
        });

        ReportPremiumCardShownIfApplicable(listItem);
    }

    /// <summary>
    /// Searches only the alerts of the current feed's source, using the text selection and the
    /// visible highlight range.
    /// </summary>
    private Option<RenderableAlert> GetClosestToSelectionRange()
    {
        return AlertClosest.GetClosestToSelectionAlert(CurrentListItemSource.Items.Select(x => x.Alert), _activeCheckingContext.CurrentSelection, _highlightsProvider.VisibleRange);
    }

    /// <summary>
    /// Chooses between the list and a no-alerts view for the given item count, refreshes checkmarks
    /// and arrows, and schedules auto-close when it applies.
    /// </summary>
    private void UpdateContentVisibility(int listItemCount)
    {
        _maybeFeedViewModel.Iter(feedViewModel =>
        {
            // Nothing changes while a loading view or the performance score card is shown.
            if (feedViewModel.LoadingViewModel == null &&
                feedViewModel.PerformanceScoreViewModel == null)
            {
                UpdateCategoryCheckmarks();

                UpdateSelectedItemsArrows();

                TryShowPlagiarismOnboarding();

                // Any pending auto-close is cancelled, and it is only scheduled again below when
                // its conditions still hold.
                _delayedCloseAssistant.CancelScheduled();
                // A list that holds only the premium card counts as all alerts solved: the
                // no-alerts view is shown, but auto-close is not scheduled.
                var allAlertsSolvedFlow = feedViewModel.ListItems.Count == 1 && feedViewModel.ListItems[0] is PremiumCardListItem;

                if (listItemCount == 0 || allAlertsSolvedFlow)
                {
                    var isLongDocumentMode = _documentRangeProcessingController.CanUseLongDocumentNoAlertsFlow();
                    feedViewModel.NoAlertsViewModel = CreateNoAlertsViewModel(GetNoAlertsMode(feedViewModel.FeedMode, isLongDocumentMode));
                    if (feedViewModel.FeedMode == FeedMode.Plagiarism || feedViewModel.FeedMode == FeedMode.WritingExpert)
                    {
                        // In the plagiarism and writing expert feeds, the view's extra action
                        // leads back to the main feed.
                        feedViewModel.NoAlertsViewModel.ExtraActionClicked += BackToMainFeed;
                    }
                    // The success metric is recorded only for views whose IsZeroState is false,
                    // and only when a session exists.
                    if (feedViewModel.NoAlertsViewModel.IsZeroState == false)
                    {
                        _activeCheckingContext.SessionContext.Iter(context =>
                        {
                            _businessMetricTracker.SuccessStateShown(context.SessionId.Value, UiType.Classic);
                        });
                    }
                    // Auto-close is scheduled only in the main feed, with no category lens
                    // selected, outside long-document mode and not in the all-solved case.
                    if (!allAlertsSolvedFlow && _selectedCategory.IsNone && !isLongDocumentMode && feedViewModel.FeedMode == FeedMode.Main)
                    {
                        _delayedCloseAssistant.ScheduleExecution(() => CloseAssistant(CloseAssistantReason.AutoClose), _closeAssistantDelay).DontAwait();
                    }
                }
                else
                {
                    feedViewModel.NoAlertsViewModel = null;
                }
            }
        });
    }

    /// <summary>
    /// Maps feed mode to a no-alerts mode: Main in long-document mode gives LongWordDocument, Main
    /// otherwise gives Default, and WritingExpert and Plagiarism give their own modes.
    /// </summary>
    private static NoAlertsViewModel.Mode GetNoAlertsMode(FeedMode mode, bool isLongDocumentMode)
    {
        return mode switch
        {
            FeedMode.Main when isLongDocumentMode => NoAlertsViewModel.Mode.LongWordDocument,
            FeedMode.WritingExpert => NoAlertsViewModel.Mode.WritingExpert,
            FeedMode.Plagiarism => NoAlertsViewModel.Mode.Plagiarism,
            _ => NoAlertsViewModel.Mode.Default
        };
    }

    /// <summary>
    /// A category gets its checkmark state from every renderable alert, not only from the filtered
    /// list; HasAlerts is true when any alert has that outcome.
    /// </summary>
    private void UpdateCategoryCheckmarks()
    {
        _maybeFeedViewModel.Iter(model =>
        {
            model.CategoriesViewModel.Categories.ForEach(categoryVm =>
            {
                categoryVm.HasAlerts = _alerts.AllRenderableAlerts.Any(alert => alert.Fields.Outcome == categoryVm.Category);
            });
        });
    }

    /// <summary>
    /// A non-default mode gets a page range only for LongWordDocument. The default mode shows the
    /// addressed count for the selected category, or the total when no lens is chosen; for example,
    /// with Clarity selected and 3 addressed, 3 is passed.
    /// </summary>
    private NoAlertsViewModel CreateNoAlertsViewModel(NoAlertsViewModel.Mode mode = NoAlertsViewModel.Mode.Default)
    {
        if (mode != NoAlertsViewModel.Mode.Default)
        {
            return new NoAlertsViewModel(
                mode,
                null,
                mode == NoAlertsViewModel.Mode.LongWordDocument ? _activeCheckingContext.DocumentRangeMode.TryGetPageRange() : Option<Range>.None);
        }
        return new NoAlertsViewModel(_selectedCategory.Map(_addressedSuggestionCounter.Count).IfNone(_addressedSuggestionCounter.TotalCount), _textLengthProvider.HasMultipleWords, null, true);
    }

    private LoadingViewModel CreateLoadingViewModel(LoadingViewModel.Mode mode = LoadingViewModel.Mode.Default)
    {
        return new LoadingViewModel(mode);
    }

    private NoAlertsViewModel CreateErrorViewModel(bool allowRetry, string title, string description)
    {
        return new NoAlertsViewModel(allowRetry, title, description);
    }

    /// <summary>
    /// Refreshes arrow states of the selected item after the list changed: premium cards from the
    /// main list size, alerts from the stored index, and both arrows off when no index is stored.
    /// </summary>
    private void UpdateSelectedItemsArrows()
    {
        _lastSelectedItem.OfType<PremiumCardListItem>().Iter(item =>
        {
            item.IsNextArrowEnabled = IsPremiumNextArrowEnabled(_observableListItems);
        });

        _lastSelectedItem.OfType<RenderableAlertListItem>().Iter(item =>
        {
            item.IsNextArrowEnabled = _lastSelectedItemIndex.Map(IsSuggestionNextArrowEnabled).IfNone(false);
            item.IsPreviousArrowEnabled = _lastSelectedItemIndex.Map(IsSuggestionPreviousArrowEnabled).IfNone(false);
        });
    }

    /// <summary>
    /// Creates the feed view model over the three lists, keeps its premium view model in step with
    /// the premium items, and wires its events; every handler is detached through the bag.
    /// </summary>
    private FeedViewModel CreateFeedViewModel(
        HeaderViewModel headerViewModel,
        DocumentRangeToastViewModel? documentRangeToastViewModel,
        DocumentRangeStatusViewModel? documentRangeStatusViewModel,
        CategoriesViewModel categoriesViewModel,
        FeedFooterViewModel footerViewModel,
        IObservable<IChangeSet<LongFormListItem, string>> premiumItemChanges,
        ReadOnlyObservableCollection<LongFormListItem> observableListItems,
        ReadOnlyObservableCollection<LongFormListItem> plagiarismListItem,
        ReadOnlyObservableCollection<LongFormListItem> writingExpertListItem)
    {
        // The sign-in footer is shown only when the user is signed out at creation.
        var feedViewModel = new FeedViewModel(
            headerViewModel,
            documentRangeToastViewModel,
            documentRangeStatusViewModel,
            categoriesViewModel,
            footerViewModel,
            observableListItems,
            plagiarismListItem,
            writingExpertListItem,
            _authManager)
        { IsSignInFooterVisible = _authManager.AuthStatus == Elvera.Services.Auth.Data.AuthStatus.SignedOut };
        UpdateContentVisibility(feedViewModel.ListItems.Count);

        // For each premium change set, the view model of the first premium item that was not
        // removed becomes the upgrade view model; a change set with only removals sets it to null.
        var premiumChanges = premiumItemChanges.Subscribe((changes) =>
        {
            feedViewModel.PremiumUpgradeViewModel = changes.FindMap(change => change.Reason != ChangeReason.Remove && change.Current is PremiumCardListItem item ? Option<PremiumViewModel>.Some(item.ViewModel) : Option<PremiumViewModel>.None).IfNoneUnsafe((PremiumViewModel?)null);
        });

        _disposeBag.Add(premiumChanges);

        feedViewModel.CollapsedCardClicked += OnCollapsedCardClicked;
        feedViewModel.ItemCountChanged += OnItemCountChanged;
        feedViewModel.ItemsChanged += OnItemsChanged;
        categoriesViewModel.SelectedCategoryChanged += OnSelectedCategoryChanged;

        _disposeBag.Add(Create(() =>
        {
            feedViewModel.CollapsedCardClicked -= OnCollapsedCardClicked;
            feedViewModel.ItemsChanged -= OnItemsChanged;
            feedViewModel.ItemCountChanged -= OnItemCountChanged;
            categoriesViewModel.SelectedCategoryChanged -= OnSelectedCategoryChanged;
        }));

        return feedViewModel;

        // Reports a collapsed card when it is a premium card.
        void OnCollapsedCardClicked(LongFormListItem listItem)
        {
            ReportPremiumCardShownIfApplicable(listItem);
        }

        // When exactly one item is left and the selection is not already a premium card, the
        // remaining item is reported if it is a premium card.
        void OnItemCountChanged(int itemCount)
        {
            if (itemCount == 1 && feedViewModel.SelectedListItem is not PremiumCardListItem)
            {
                ReportPremiumCardShownIfApplicable(feedViewModel.ListItems.HeadOrNone());
            }
        }

        // A null item list counts as zero items.
        void OnItemsChanged(IList items) => UpdateContentVisibility(items?.Count ?? 0);

        // Recomputes visibility after the lens changes; this handler is attached after the one
        // from CreateCategoriesViewModel, because OnStart creates the categories first.
        void OnSelectedCategoryChanged(Option<OutcomeKind> args) => UpdateContentVisibility(feedViewModel.ListItems.Count);
    }

    /// <summary>
    /// Reports only premium card items, with the card type and the session id when there is one;
    /// other items and None report nothing.
    /// </summary>
    private void ReportPremiumCardShownIfApplicable(Option<LongFormListItem> longFormListItem)
    {
        longFormListItem.IfSome(item =>
        {
            if (item is PremiumCardListItem premiumCardListItem)
            {
                Option<string> sessionId = _activeCheckingContext.SessionContext.Map(context => context.SessionId.Value);

                _premiumManager.PremiumCardShown(premiumCardListItem.ViewModel.UpgradeData.CardType, true, sessionId);
            }
        });
    }

    /// <summary>
    /// Index 0 has no previous item; every higher index has one.
    /// </summary>
    private bool IsSuggestionPreviousArrowEnabled(int lastSelectedIndex)
    {
        return lastSelectedIndex > 0;
    }

    /// <summary>
    /// The next arrow is enabled while another item follows in the current list; with 5 items,
    /// index 3 enables it and index 4 does not.
    /// </summary>
    private bool IsSuggestionNextArrowEnabled(int lastSelectedIndex)
    {
        return lastSelectedIndex + 1 < CurrentListItems.Count;
    }

    /// <summary>
    /// Creates the header with options, the performance score button, the plagiarism header part
    /// and the click handlers; every attachment is undone through the bag.
    /// </summary>
    private HeaderViewModel CreateHeaderViewModel()
    {
        // The options menu shows its new marker until OnOptionsOpened records that it was viewed.
        OptionsViewModel optionsViewModel = _optionsViewModelProvider.OptionsViewModel(
            showReconnectInBrowserOption: true,
            showDisablingOption: true,
            showResetOption: true,
            showDetectPlagiarismOption: false,
            showNewOption: !_longFormSettingsProvider.IsLongFormOptionsViewed);

        var headerViewModel = new HeaderViewModel(optionsViewModel,
            showPlagiarismOption: _isPlagiarismCapable,
            showWritingExpertOption: _isWritingExpertCapable);

        // Performance score
        var performanceScoreButtonViewModel = new PerformanceScoreButtonViewModel();
        // Follows the global part named AssistantActionMenu; the header receives the button view
        // model with the first emission, and a removed part sets its content to null.
        var button = _sduiApplication.GlobalParts.Connect()
            .Choose(part => Option<SDUIGlobalPart>.Some(part), component => component.Name is ComponentNameKnown knownName ? knownName.Value : (ComponentKnownName)(-1))
            .Watch(ComponentKnownName.AssistantActionMenu)
            .Select(change => change.Reason == ChangeReason.Remove ? Option<SDUIGlobalPart>.None : change.Current)
            .ObserveOn(_dispatcher)
            .Select(maybePart => maybePart.Map(x => x.Content.Value))
            .Subscribe(maybeButton =>
            {
                performanceScoreButtonViewModel.Content = maybeButton.IfNoneUnsafe((FrameworkElement?)null);
                headerViewModel.PerformanceScoreButtonViewModel = performanceScoreButtonViewModel;
            });
        _disposeBag.Add(button);

        _disposeBag.Add(subscribeToPlagiarismHeaderChanges(headerViewModel));

        headerViewModel.CloseAssistantClicked += OnCloseAssistantClicked;
        headerViewModel.PlagiarismClicked += OnPlagiarismClicked;
        headerViewModel.WritingExpertClicked += OnWritingExpertClicked;
        headerViewModel.OptionsOpened += OnOptionsOpened;

        // A performance score request from the server-driven UI opens the score card like a header
        // click.
        _sduiApplication.Events.PerformanceScoreRequested += OnPerformanceScoreClicked;

        _disposeBag.Add(Create(() =>
        {
            headerViewModel.CloseAssistantClicked -= OnCloseAssistantClicked;
            headerViewModel.PlagiarismClicked -= OnPlagiarismClicked;
            headerViewModel.WritingExpertClicked -= OnWritingExpertClicked;
            headerViewModel.OptionsOpened -= OnOptionsOpened;

            _sduiApplication.Events.PerformanceScoreRequested -= OnPerformanceScoreClicked;
        }));

        return headerViewModel;

        // Shows the content of the part recognised as the plagiarism header, or null after it is
        // removed, on the dispatcher.
        IDisposable subscribeToPlagiarismHeaderChanges(HeaderViewModel vm)
        {
            return _sduiApplication.GlobalParts.Connect()
                .Choose(part => Option<SDUIGlobalPart>.Some(part), component => component.Name.IsKnown(ComponentKnownName.AssistantPlagiarismHeader))
                .Watch(true)
                .Select(change => change.Reason == ChangeReason.Remove ? Option<SDUIGlobalPart>.None : change.Current)
                .ObserveOn(_dispatcher)
                .Select(maybePart => maybePart.Map(x => x.Content.Value))
                .Subscribe(maybeHeader =>
                {
                    vm.PlagiarismHeaderContent = maybeHeader.IfNoneUnsafe((FrameworkElement?)null);
                });
        }
    }

    private void OnOptionsOpened()
    {
        _longFormSettingsProvider.IsLongFormOptionsViewed = true;
    }

    /// <summary>
    /// The close metric is recorded after the hidden metric that CloseAssistant records for the
    /// same click.
    /// </summary>
    private void OnCloseAssistantClicked()
    {
        CloseAssistant(CloseAssistantReason.CloseIconClick);
        _businessMetricTracker.CloseAssistantClick(UiTypeExtended.Classic);
    }

    /// <summary>
    /// Switches to the plagiarism feed: the source is turned on, alerts are filtered to the
    /// Plagiarism outcome, other views are cleared behind a first-load loading view, and the header
    /// shows only a back button and a title.
    /// </summary>
    private void OnPlagiarismClicked()
    {
        EnablePlagiarism();
        FilterAlertsByOutcome(OutcomeKind.Plagiarism);
        _businessMetricTracker.PlagiarismButtonClick();
        _maybeFeedViewModel.Iter(vm =>
        {
            vm.FeedMode = FeedMode.Plagiarism;
            vm.NoAlertsViewModel = null;
            vm.PerformanceScoreViewModel = null;
            vm.LearnMoreViewModel = null;
            vm.LoadingViewModel = CreateLoadingViewModel(LoadingViewModel.Mode.PlagiarismFirstLoad);

            _isLoading.Set(true);
        });
        _maybeHeaderViewModel.Iter(vm =>
        {
            vm.IsPlagiarismVisible = false;
            vm.IsWritingExpertVisible = false;
            vm.IsBackButtonVisible = true;
            vm.IsPerformanceScoreVisible = false;
            vm.Title = Assistant_Header_Plagiarism;
            vm.IsBetaBadgeVisible = false;
        });
    }

    /// <summary>
    /// Switches to the writing expert feed the same way, with the filter taken from
    /// IsWritingExpert.
    /// </summary>
    private void OnWritingExpertClicked()
    {
        EnableWritingExpert();
        _alerts.FilterAlerts(Option<Func<Alert, bool>>.Some(IsWritingExpert));
        _maybeFeedViewModel.Iter(vm =>
        {
            vm.FeedMode = FeedMode.WritingExpert;
            vm.NoAlertsViewModel = null;
            vm.PerformanceScoreViewModel = null;
            vm.LearnMoreViewModel = null;
            vm.LoadingViewModel = CreateLoadingViewModel(LoadingViewModel.Mode.WritingExpertRetry);

            _isLoading.Set(true);
        });
        _maybeHeaderViewModel.Iter(vm =>
        {
            vm.IsPlagiarismVisible = false;
            vm.IsWritingExpertVisible = false;
            vm.IsBackButtonVisible = true;
            vm.IsPerformanceScoreVisible = false;
            vm.Title = Assistant_Header_WritingExpert;
            vm.IsBetaBadgeVisible = false;
        });
        // Feedback is sent after FeedMode is set, because TrySendWritingExpertFeedback only sends
        // in WritingExpert mode.
        TrySendWritingExpertFeedback(WritingExpertStage.Opened);
    }

    /// <summary>
    /// The flag guard means TogglePlagiarism(true) is called only when plagiarism is off;
    /// EnableWritingExpert below works the same way.
    /// </summary>
    private void EnablePlagiarism()
    {
        if (!_isPlagiarismEnabled)
        {
            _alerts.TogglePlagiarism(true);
            _isPlagiarismEnabled = true;
        }
    }

    private void EnableWritingExpert()
    {
        if (!_isWritingExpertEnabled)
        {
            _alerts.ToggleWritingExpert(true);
            _isWritingExpertEnabled = true;
        }
    }

    /// <summary>
    /// Records the hidden metric for the reason, turns plagiarism off, hides the popup and raises
    /// HideRequested; an undefined reason throws before anything is hidden.
    /// </summary>
    private void CloseAssistant(CloseAssistantReason reason)
    {
        switch (reason)
        {
            case CloseAssistantReason.KeyboardExit:
                _businessMetricTracker.AssistantHidden(Source.KeyboardShortcut, UiTypeExtended.Classic);
                break;
            case CloseAssistantReason.CloseIconClick:
                _businessMetricTracker.AssistantHidden(Source.KebabMenu, UiTypeExtended.Classic);
                break;
            case CloseAssistantReason.AutoClose:
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(reason), reason, null);
        }

        // Only plagiarism is turned off here; writing expert keeps its state until BackToMainFeed
        // or OnStop.
        DisablePlagirarism();
        _assistantWindowViewModel.HideAssistantPopup();
        HideRequested?.Invoke();
    }

    /// <summary>
    /// Returns null when the current editor may not show the document range toast; otherwise
    /// creates the toast with the text limits, records that it was shown, and handles
    /// acknowledgement.
    /// </summary>
    private DocumentRangeToastViewModel? CreateDocumentRangeToastViewModel()
    {
        if (!_documentRangeProcessingController.CanShowDocumentRangeToastForCurrentEditor())
        {
            return null;
        }

        var toastViewModel = new DocumentRangeToastViewModel(
            _documentRangeProcessingController.TextActualizationLimit,
            _documentRangeProcessingController.TextActualizationLimitDimension,
            _documentRangeProcessingController,
            _documentRangeProcessingController.IsOneNote ? DocumentRangeToastType.OneNote : DocumentRangeToastType.Other,
            _webHelper,
            _brand);
        _disposeBag.Add(toastViewModel);

        toastViewModel.Acknowledged += OnToastAcknowledged;
        _disposeBag.Add(Disposable.Create(() =>
        {
            toastViewModel.Acknowledged -= OnToastAcknowledged;
        }));

        _businessMetricTracker.LongDocumentNotificationShow(LongDocumentNotificationType.NotEditable, _documentRangeProcessingController.IsLimitedDocumentRangeEnabled);
        return toastViewModel;

        // Acknowledging records the banner as seen for the current editor and records the close
        // metric.
        void OnToastAcknowledged()
        {
            _documentRangeProcessingController.AcknowledgeLongFormBannerForCurrentEditor();
            _businessMetricTracker.LongDocumentNotificationClose(LongDocumentNotificationType.NotEditable, _documentRangeProcessingController.IsLimitedDocumentRangeEnabled);
        }
    }

    /// <summary>
    /// Paging is reported only when limited document range is enabled and the current range mode
    /// yields a page range.
    /// </summary>
    private bool IsLongWordDocumentPagingEnabled()
    {
        return _documentRangeProcessingController.IsLimitedDocumentRangeEnabled && _activeCheckingContext.DocumentRangeMode.TryGetPageRange().IsSome;
    }

    /// <summary>
    /// Returns null when no status can be shown; otherwise the status view model is disposed with
    /// the bag.
    /// </summary>
    private DocumentRangeStatusViewModel? CreateDocumentRangeStatusViewModel()
    {
        if (!_documentRangeProcessingController.CanShowDocumentRangeStatus())
        {
            return null;
        }

        return new DocumentRangeStatusViewModel(_documentRangeProcessingController, _activeCheckingContext.DocumentRangeMode).DisposeWith(_disposeBag);
    }

    /// <summary>
    /// Creates the lens view model, shows the current outcome scores at once and keeps them
    /// updated, and handles lens selection and click metrics.
    /// </summary>
    private CategoriesViewModel CreateCategoriesViewModel()
    {
        var categoriesViewModel = new CategoriesViewModel(_categoriesToShow);
        setUpOutcomeScores(_activeCheckingContext.OutcomeScores);

        categoriesViewModel.SelectedCategoryChanged += OnSelectedCategoryChanged;
        _disposeBag.Add(Create(() =>
        {
            categoriesViewModel.SelectedCategoryChanged -= OnSelectedCategoryChanged;
        }));

        categoriesViewModel.CategoryClick += OnCategoryClick;
        _disposeBag.Add(Create(() =>
        {
            categoriesViewModel.CategoryClick -= OnCategoryClick;
        }));

        _activeCheckingContext.OutcomeScoresChanged += OnOutcomeScoresChanged;
        _disposeBag.Add(Create(() =>
        {
            _activeCheckingContext.OutcomeScoresChanged -= OnOutcomeScoresChanged;
        }));

        // Keeps the selected alert when it belongs to the new category, or keeps any alert when
        // the lens is cleared; otherwise the alert closest to the selection is selected.
        void OnSelectedCategoryChanged(Option<OutcomeKind> selectedCategory)
        {
            Option<RenderableAlert> currentlySelectedAlert = GetCurrentlySelectedAlert();
            Option<RenderableAlert> relatedAlert = selectedCategory
                .Map(category => currentlySelectedAlert.Where(alert => alert.Fields.Outcome == category))
                .IfNone(currentlySelectedAlert);

            // The category is stored before Refresh, so the filter on _alertsInSelectedCategory
            // reads the new value.
            _selectedCategory = selectedCategory;
            _alertsInSelectedCategory.Refresh();
            FilterAlertsByOutcome(selectedCategory);
            relatedAlert.BiBind(alert => Option<RenderableAlert>.Some(alert), GetClosestToSelectionRange).Iter(SetCurrentAlert);
        }

        // Records the lens click with its name and with whether that lens is the selected one.
        void OnCategoryClick(OutcomeKind clickedCategory)
        {
            _businessMetricTracker
                .OutcomeLensButtonClick(
                    GetLensNameForOutcome(clickedCategory),
                    GetLensState(clickedCategory));
        }

        // Maps the five lens outcomes to lens names; any other outcome throws.
        LensName GetLensNameForOutcome(OutcomeKind outcomeKind)
        {
            return outcomeKind switch
            {
                OutcomeKind.Tone => LensName.Tone,
                OutcomeKind.Correctness => LensName.Correctness,
                OutcomeKind.StyleGuide => LensName.StyleGuide,
                OutcomeKind.Clarity => LensName.Clarity,
                OutcomeKind.Engagement => LensName.Engagement,
                _ => throw new ArgumentException($"Unknown {nameof(OutcomeKind)}: {outcomeKind}")
            };
        }

        // Compares with the stored category, so clicking Tone while Tone is selected gives
        // Selected.
        LensState GetLensState(OutcomeKind clickedCategory)
        {
            return (_selectedCategory == clickedCategory) ? LensState.Selected : LensState.Unselected;
        }

        // Score updates can arrive from the checking context; after OnStop they are ignored, and
        // otherwise they are marshalled to the dispatcher with the token, so updates still queued
        // at stop are cancelled.
        void OnOutcomeScoresChanged(OutcomeScores outcomeScores)
        {
            if (_disposed)
            {
                return;
            }

            _dispatcher.InvokeAsync(
                () =>
                {
                    setUpOutcomeScores(outcomeScores);
                }, DispatcherPriority.Normal, _setOutcomeScoresToken);
        }

        // Copies each score into the category view model with the matching outcome; null scores
        // and null view models are logged and skipped.
        void setUpOutcomeScores(OutcomeScores outcomeScores)
        {
            if (outcomeScores == null)
            {
                _logger.Warn(nameof(outcomeScores) + " is null.");
                return;
            }

            // Categories with no case in the switch keep their current score.
            categoriesViewModel.Categories.ForEach(categoryViewModel =>
            {
                if (categoryViewModel == null)
                {
                    _logger.Warn(nameof(categoryViewModel) + " is null.");
                    return;
                }

                switch (categoryViewModel.Category)
                {
                    case OutcomeKind.Correctness:
                        categoryViewModel.Score = outcomeScores.Correctness;
                        break;
                    case OutcomeKind.Clarity:
                        categoryViewModel.Score = outcomeScores.Clarity;
                        break;
                    case OutcomeKind.Engagement:
                        categoryViewModel.Score = outcomeScores.Engagement;
                        break;
                    case OutcomeKind.Tone:
                        categoryViewModel.Score = outcomeScores.Tone;
                        break;
                    case OutcomeKind.StyleGuide:
                        categoryViewModel.Score = outcomeScores.StyleGuide;
                        break;
                }
            });
        }

        return categoriesViewModel;
    }

    /// <summary>
    /// Applies a filter only when an outcome is given; None leaves the current filter as it is.
    /// </summary>
    private void FilterAlertsByOutcome(Option<OutcomeKind> maybeOutcome)
    {
        maybeOutcome.Iter(outcomeKind =>
        {
            // Alerts of the first Match case are always kept; text alerts and super alerts are
            // kept only when their outcome matches.
            _alerts.FilterAlerts(Option<Func<Alert, bool>>.Some(alert =>
                alert.Match(
                    _ => true,
                    textAlert => textAlert.Fields.Outcome == outcomeKind,
                    superAlert => superAlert.Fields.Outcome == outcomeKind)));
        });
    }

    /// <summary>
    /// Four lenses for every user, plus StyleGuide for institution users, giving five.
    /// </summary>
    private List<OutcomeKind> GetCategoriesToShow()
    {
        var categories = new List<OutcomeKind>() { OutcomeKind.Correctness, OutcomeKind.Clarity, OutcomeKind.Engagement, OutcomeKind.Tone };

        if (_authManager.UserInfo.IsInstitution)
        {
            categories.Add(OutcomeKind.StyleGuide);
        }

        return categories;
    }

    /// <summary>
    /// Shows the footer part that matches the enabled feature: the plagiarism footer while
    /// plagiarism is enabled, else the writing expert footer while that is enabled, else none.
    /// </summary>
    private FeedFooterViewModel CreateFooterViewModel()
    {
        var footerViewModel = new FeedFooterViewModel();
        var sub = _sduiApplication.GlobalParts.Connect()
            .Choose(part => Option<SDUIGlobalPart>.Some(part), (component) =>
            {
                if (_isPlagiarismEnabled)
                {
                    return component.Name.IsKnown(ComponentKnownName.AssistantPlagiarismFooter);
                }
                else if (_isWritingExpertEnabled)
                {
                    return component.Name.IsKnown(ComponentKnownName.AssistantWritingExpertFooter);
                }

                return false;

            })
            .Watch(true)
            .Select(change => change.Reason == ChangeReason.Remove ? Option<SDUIGlobalPart>.None : change.Current)
            .ObserveOn(_dispatcher)
            .Select(maybePart => maybePart.Map(part => part.Content.Value))

            .Subscribe(maybeFooter =>
            {
                footerViewModel.Content = maybeFooter.IfNoneUnsafe((FrameworkElement?)null);
            });
        _disposeBag.Add(sub);

        return footerViewModel;
    }

    /// <summary>
    /// Builds the three feed pipelines and returns their bound lists, plus the premium change
    /// stream for the feed's upgrade view model.
    /// </summary>
    private (ReadOnlyObservableCollection<LongFormListItem>, IObservable<IChangeSet<LongFormListItem, string>>, ReadOnlyObservableCollection<LongFormListItem>, ReadOnlyObservableCollection<LongFormListItem>) GetObservableListItems()
    {
        IObservable<IChangeSet<LongFormListItem, string>> premiumItemObservable = GetPremiumListItemObservable();
        IObservable<IChangeSet<LongFormListItem, string>> alertItemObs = GetAlertListItemsObservable();
        IObservable<IChangeSet<LongFormListItem, string>> plagiarismItemObs = GetPlagiarismListItemsObservable();
        IObservable<IChangeSet<LongFormListItem, string>> writingExpertItemObs = GetWritingExpertListItemsObservable();
        // The main list merges the premium card with alert items. Like the other two, it holds
        // changes back while loading, sorts with the shared comparer, and binds on the dispatcher.
        var resultSub = premiumItemObservable.Merge(alertItemObs)
            .BatchIf(_isLoading)
            .Sort(_listItemComparer)
            .ObserveOn(_dispatcher)
            .Bind(out var listItems)
            .Subscribe();

        _disposeBag.Add(resultSub);

        var plagiarismResultSub = plagiarismItemObs
            .BatchIf(_isLoading)
            .Sort(_listItemComparer)
            .ObserveOn(_dispatcher)
            .Bind(out var plagarismListItems)
            .Subscribe();

        _disposeBag.Add(plagiarismResultSub);

        var writingExpertResultSub = writingExpertItemObs
            .BatchIf(_isLoading)
            .Sort(_listItemComparer)
            .ObserveOn(_dispatcher)
            .Bind(out var writingListItems)
            .Subscribe();

        _disposeBag.Add(writingExpertResultSub);

        // The raw premium stream is returned next to the lists so CreateFeedViewModel can follow
        // premium items separately.
        return (listItems, premiumItemObservable, plagarismListItems, writingListItems);
    }

    /// <summary>
    /// Rebuilds the premium card whenever hidden alerts change, the card is dismissed, the free
    /// premium alert state is set or the upgrade proposal changes, and moves the card's event
    /// handlers to each new item.
    /// </summary>
    private IObservable<IChangeSet<LongFormListItem, string>> GetPremiumListItemObservable()
    {
        // Hidden alerts grouped for the premium card, starting from their current value and
        // updated on each HiddenAlertsChanged.
        var dynamicGroupedAlerts = FromEvent<Event, Unit>(h => () => h(Unit.Default),
                h => _alerts.HiddenAlertsChanged += h,
                h => _alerts.HiddenAlertsChanged -= h)
            .Select(_ => _alerts.HiddenAlerts.ToGroupedAlerts())
            .AsDisposableProperty(_alerts.HiddenAlerts.ToGroupedAlerts());
        var isFreePremiumAlertSeenObs = FromEvent<Event<bool>, Unit>(h => _ => h(Unit.Default),
                h => _alerts.FreePremiumAlertInSession.IsAlertExistedSet += h,
                h => _alerts.FreePremiumAlertInSession.IsAlertExistedSet -= h);

        var isUpgradeProposalUpdated = FromEvent<Event, Unit>(h => () => h(Unit.Default),
            h => _premiumController.UpgradeProposalChanged += h,
            h => _premiumController.UpgradeProposalChanged -= h);

        // Every trigger turns into a call to UpdatePremiumCardListItem, which supplies the next
        // card or None.
        var premiumSub = dynamicGroupedAlerts
            .Select(_ => Unit.Default)
            .Merge(_premiumUpgradeCardDismissed.Select(_ => Unit.Default))
            .Merge(isFreePremiumAlertSeenObs)
            .Merge(isUpgradeProposalUpdated)
            .Select(_ => UpdatePremiumCardListItem())
            .Scan(Option<PremiumCardListItem>.None, (prevItem, nextItem) =>
            {
                prevItem.Iter(item =>
                {
                    item.UpgradeClicked -= OnPremiumUpgradeRequested;
                    item.DismissClicked -= OnPremiumUpgradeDismissed;
                    item.NextCardRequested -= OnNextCardRequested;
                    item.PrevCardRequested -= OnPrevCardRequested;
                });
                nextItem.Iter(item =>
                {
                    item.UpgradeClicked += OnPremiumUpgradeRequested;
                    item.DismissClicked += OnPremiumUpgradeDismissed;
                    item.NextCardRequested += OnNextCardRequested;
                    item.PrevCardRequested += OnPrevCardRequested;
                });

                return nextItem;
            })
            .Subscribe();
        // The grouped-alerts property and the premium subscription are both disposed with the bag.
        _disposeBag.Add(dynamicGroupedAlerts, premiumSub);

        return _premiumListItemSource.Cast(x => (LongFormListItem)x);
    }

    /// <summary>
    /// Records the dismissal, which also triggers the premium rebuild through
    /// _premiumUpgradeCardDismissed, and asks the active button to update.
    /// </summary>
    private void OnPremiumUpgradeDismissed()
    {
        _premiumManager.DismissUpgradeCard();
        _premiumUpgradeCardDismissed.Set(true);
        _activeGButtonController.OnUpdateRequested();
    }

    /// <summary>
    /// Requests an upgrade for the card with the hidden alerts grouped by lens and the session id.
    /// </summary>
    private void OnPremiumUpgradeRequested(PremiumUpgradeSource source, Elvera.UI.Classic.Premium.PremiumCardType cardType)
    {
        // The popup is hidden before the throttle check, so it closes even when the request is
        // dropped.
        _assistantWindowViewModel.HideAssistantPopup();
        if (_featureAvailabilityProvider.IsUpgradeLinkWithOneTimeTokenEnabled && _isUpgradeDisabled.IsThrottling())
        {
            return;
        }

        Option<string> sessionId = _activeCheckingContext.SessionContext.Map(context => context.SessionId.Value);

        _premiumManager.RequestUpgrade(source, cardType, _alerts.HiddenAlerts.ToGroupedLensAlerts(), true, isSeen: false, sessionId, _featureAvailabilityProvider.IsUpgradeLinkWithOneTimeTokenEnabled);
    }

    /// <summary>
    /// Builds main-feed alert items from alerts in the selected category that the panel can show,
    /// reusing one list item per alert id.
    /// </summary>
    private IObservable<IChangeSet<LongFormListItem, string>> GetAlertListItemsObservable()
    {
        // Cache of list items per alert id, so that an updated alert keeps its list item instead
        // of getting a new one.
        var localItemsCache = new Dictionary<AlertId, RenderableAlertListItem>();

        // _alertsInSelectedCategory follows every renderable alert; filtering happens on the
        // connected stream below.
        _disposeBag.Add(_alertsInSelectedCategory.PopulateFrom(_alerts.ObservableRenderableAlerts));

        // The predicate keeps every alert when no category is selected. It is evaluated again when
        // OnSelectedCategoryChanged calls Refresh.
        var alertsObs = _alertsInSelectedCategory.Connect(alert =>
                _selectedCategory
                    .Map(category => alert.Fields.Outcome == category)
                    .IfNone(true))
            .Filter(IsSupported)
            .Transform(alert => CreateListItemFromCache(alert, localItemsCache, () => new RenderableAlertListItem(alert, _longFormCardProvider)), item => item.Id)
            .Do(changes =>
            {
                RemoveDeletedFromCache(changes, localItemsCache);
            });

        // The resulting items fill the main source, which is then exposed as base list items.
        _disposeBag.Add(_alertListItemSource.PopulateFrom(alertsObs));

        return _alertListItemSource.Cast(x => (LongFormListItem)x);

        // Text alerts are shown only when they are not plagiarism and carry server-driven content;
        // super alerts are shown unless marked as the special campaign alert.
        bool IsSupported(RenderableAlert renderable) => renderable.Match(
            textAlert => textAlert.Fields.Outcome != OutcomeKind.Plagiarism && textAlert.Sdui.IsSome,
            superAlert => !superAlert.Fields.IsStandWithUkraine);
    }

    /// <summary>
    /// Builds plagiarism items from alerts with the Plagiarism outcome; each change also rebuilds
    /// the feed's plagiarism content and ends the loading state.
    /// </summary>
    private IObservable<IChangeSet<LongFormListItem, string>> GetPlagiarismListItemsObservable()
    {
        var localItemCache = new Dictionary<AlertId, RenderableAlertListItem>();

        var plagiarismListObs = _alerts.ObservableRenderableAlerts
            .Filter(alert => alert.Fields.Outcome == OutcomeKind.Plagiarism)
            .Transform(alert => CreateListItemFromCache(alert, localItemCache, () => new PlagiarismAlertListItem(alert, _longFormCardProvider)), item => item.Id)
            .Do(changes =>
            {
                RemoveDeletedFromCache(changes, localItemCache);
            })
            .Do(changes =>
            {
                // The feed is told to rebuild the plagiarism items' content after each change set.
                _maybeFeedViewModel.Iter(vm =>
                {
                    vm.ForceRebuildItemsContent(vm.PlagiarismItems);
                });
            })
            .Do(_ =>
            {
                // Each plagiarism change set ends the loading state; with plagiarism enabled this
                // shows the results that arrived.
                HideLoadingState();
            });

        _disposeBag.Add(_plagiarismListItemSource.PopulateFrom(plagiarismListObs));

        return _plagiarismListItemSource.Cast(x => (LongFormListItem)x);
    }

    /// <summary>
    /// Builds writing expert items from alerts matching IsWritingExpert, reusing cached items the
    /// same way.
    /// </summary>
    private IObservable<IChangeSet<LongFormListItem, string>> GetWritingExpertListItemsObservable()
    {
        var localItemsCache = new Dictionary<AlertId, RenderableAlertListItem>();

        var writingExpertObs = _alerts.ObservableRenderableAlerts
            .Filter(IsWritingExpert)
            .Transform(alert => CreateListItemFromCache(alert, localItemsCache, () => new WritingExpertAlertListItem(alert, _longFormCardProvider)), item => item.Id)
            .Do(changes =>
            {
                RemoveDeletedFromCache(changes, localItemsCache);
            });

        _disposeBag.Add(_writingExpertListItemSource.PopulateFrom(writingExpertObs));

        return _writingExpertListItemSource.Cast(x => (LongFormListItem)x);
    }

    /// <summary>
    /// Ends the loading state of the enabled feature: the plagiarism header is shown, the loading
    /// view is removed, batched changes are released and visibility is recomputed from that
    /// feature's list. Afterwards, a selection that is missing from the current list is replaced by
    /// index 0.
    /// </summary>
    private void HideLoadingState()
    {
        if (_isPlagiarismEnabled)
        {
            _maybeHeaderViewModel.Iter(vm =>
            {
                vm.IsPlagiarismHeaderVisible = true;
            });

            _maybeFeedViewModel.Iter(vm =>
            {
                vm.LoadingViewModel = null;
                // Setting loading to false releases the changes BatchIf was holding.
                _isLoading.Set(false);
                UpdateContentVisibility(vm.PlagiarismItems.Count);
            });
        }

        if (_isWritingExpertEnabled)
        {
            _maybeFeedViewModel.Iter(vm =>
            {
                vm.LoadingViewModel = null;
                _isLoading.Set(false);
                UpdateContentVisibility(vm.WritingExpertItems.Count);
            });
        }

        // No selection, or a selected item that is not in the current list, both lead to selecting
        // index 0, which needs a stored index.
        if (!_lastSelectedItem.Map(x => CurrentListItems.Contains(x)).IfNone(false))
        {
            SetCurrentListItem(_ => 0);
        }
    }

    /// <summary>
    /// Returns the cached item for the alert id after updating it with the new alert, or creates an
    /// item with the given constructor and caches it.
    /// </summary>
    private RenderableAlertListItem CreateListItemFromCache(RenderableAlert alert, Dictionary<AlertId, RenderableAlertListItem> localItemCache, Func<RenderableAlertListItem> listItemConstructor)
    {
        return localItemCache.TryGetValue(alert.Id).Match(existingItem =>
            {
                existingItem.UpdateAlert(alert);
                return existingItem;
            },
            () =>
            {
                var newListItemInstance = listItemConstructor();
                localItemCache[alert.Id] = newListItemInstance;
                return newListItemInstance;
            }
        );
    }

    /// <summary>
    /// Removes cache entries for items whose change reason is Remove, so a later alert with the
    /// same id gets a new item.
    /// </summary>
    private void RemoveDeletedFromCache(IChangeSet<RenderableAlertListItem, string> changes, Dictionary<AlertId, RenderableAlertListItem> localItemCache)
    {
        changes
            .Choose(change =>
                change.Reason == ChangeReason.Remove && change.Current is { } item ? Option<AlertId>.Some(item.Alert.Id) : Option<AlertId>.None)
            .Iter(id => localItemCache.Remove(id));
    }

    /// <summary>
    /// Posted to the dispatcher so it runs after the current UI work; the plagiarism onboarding
    /// step is shown only when the plagiarism button exists and is visible.
    /// </summary>
    private void TryShowPlagiarismOnboarding()
    {
        _dispatcher.InvokeAsync(() =>
        {
            _assistantWindow.GetMaybePlagiarismButton().Iter(target =>
            {
                if (target.IsVisible)
                {
                    var onboardingStepDefinition = new StepDefinition<PlagiarismOnboardingStep>()
                    {
                        InitialStep = PlagiarismOnboardingStep.Assistant,
                        [PlagiarismOnboardingStep.Assistant] = target
                    };
                    _inProductOnboardingManager.ShowStepInAssistant(onboardingStepDefinition, _assistantWindowViewModel);
                }
            });
        });
    }
}
