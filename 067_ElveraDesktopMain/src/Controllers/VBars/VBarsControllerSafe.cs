/*
 * Runs the suggestion bars (vBars) for one text element and the card that opens from a bar. Start
 * stores the wiring controller, checking context and hover callback, works out which bar types are
 * enabled, drops the types hidden by per-app settings, and asks the wiring controller on the
 * dispatcher to show the rest. Stop undoes this. When a card opens, OnVBarCardShow builds a size
 * calculator and a positioner and shows a loading card. It then either uses a preloaded rewrite or
 * sends a rewrite request guarded by a 5000 ms timeout. Rewrite results and errors arrive through
 * subscriptions observed on the dispatcher and replace the card's content. The Option fields hold
 * per-session state: they are set by Start and OnVBarCardShow and cleared by Stop, and any handler
 * that finds one of them None does nothing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Elvera.TextActions.Protocol;
using Elvera.Client.WebUI.Launch;
using Elvera.Common.Abstractions;
using Elvera.Common.Data;
using Elvera.Common.Logging;
using Elvera.Common.Parallel;
using Elvera.Common.Parallel.Tasks;
using Elvera.Common.Parallel.Threading;
using Elvera.Common.Reactive.Wrappers;
using Elvera.Desktop.Attachment.Focus;
using Elvera.Desktop.Attachment.ReadOnlyProviders;
using Elvera.Desktop.Core.Accessibility;
using Elvera.Desktop.Core.Experimentation;
using Elvera.Desktop.Core.InProductOnboarding;
using Elvera.Desktop.Features;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Main.Alerts;
using Elvera.Desktop.Main.Controllers.InlineCard;
using Elvera.Desktop.Main.Controllers.VBars.VBarCardPositioning;
using Elvera.Desktop.Main.Controllers.VBars.VBarConfiguration;
using Elvera.Desktop.Main.Controllers.VBars.VBarsConfiguration;
using Elvera.Desktop.Main.Domain;
using Elvera.Desktop.Main.Feedback;
using Elvera.Desktop.Main.UserInterface.Fluid;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Desktop.Main.UserInterface.InlineCard;
using Elvera.Domain.Application;
using Elvera.Domain.Application.Services.Abstractions.Authentication;
using Elvera.Domain.Application.View;
using Elvera.Domain.Application.View.VBars;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking;
using Elvera.Domain.TextChecking.Editor;
using Elvera.Domain.TextChecking.Suggestions.Feedback;
using Elvera.Domain.TextChecking.VBars.Models;
using Elvera.Domain.TextChecking.VBars.Models.VBarTypes;
using Elvera.Env.Keyboard;
using Elvera.Env.Storage.Settings;
using Elvera.Env.Storage.Settings.Scoped;
using Elvera.Env.Storage.Settings.Scoped.Extensions;
using Elvera.Env.Utils.Clipboards;
using LanguageExt;
using Elvera.Services.CoreApi.CheckingService;
using Elvera.Services.CoreApi.CheckingService.Models;
using Elvera.Services.Auth.Data;
using Elvera.Services.Premium;
using Elvera.UI.Classic.Common.Utils;
using Elvera.UI.Classic.Feedback;
using Elvera.UI.Classic.InlineCard.ViewModels;
using Elvera.UI.Common.Utils;
using Elvera.UI.Common.Utils.Commands;
using Elvera.Utils;
using Elvera.Utils.Dispatching;
using Elvera.Utils.Disposable;
using Elvera.Utils.ScreenUtils;
using Elvera.Utils.Text;
using Elvera.vBarFeedback.Protocol;
using static Elvera.Desktop.Main.Controllers.InlineCard.InlineNativeCard;
using static LanguageExt.Prelude;
using Key = Elvera.Env.Keyboard.Key;
using Window = System.Windows.Window;
using Elvera.Domain.TextChecking.Cheetah.Models;

namespace Elvera.Desktop.Main.Controllers.VBars
{
    /// <summary>
    /// Acts as both the bar controller and the availability provider. The keyboard handlers, the
    /// card command factories and the rewrite callbacks all read the same Option fields, so what
    /// they do depends on which of Start, OnVBarCardShow and Stop ran last.
    /// </summary>
    public class VBarsControllerSafe : IVBarsController, IVBarsAvailabilityProvider
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<VBarsControllerSafe>();
        /// <summary>
        /// Escape with no modifiers. It is registered, together with Tab and the configurable open
        /// shortcut, only when vBar accessibility is enabled at Start.
        /// </summary>
        private static readonly KeyboardKey _closeHotkey = new KeyboardKey(Key.Escape, ModifierKeys.None);
        private static readonly KeyboardKey _tabHotkey = new KeyboardKey(Key.Tab, ModifierKeys.None);
        /// <summary>
        /// Setting keys are scoped per executable and domain. The show-less command writes them
        /// with a 7-day lifetime, and Start reads them to drop the matching bar type.
        /// </summary>
        private const string _hideSignalingVBarsSetting = "HideSignalingVBars";
        private const string _hideIdleVBarsSetting = "HideIdleVBars";

        /// <summary>
        /// The constructor always sets this to Some. The None branch in the copy command therefore
        /// only logs a warning.
        /// </summary>
        private readonly Option<ISyncThread> _clipboardThread;
        private readonly IDispatcher _dispatcher;
        private readonly IVBarsConfigurationProvider _configuration;
        private readonly IDateTimeProvider _dateTimeProvider;
        private readonly IBusinessMetricTracker _businessMetricTracker;
        private readonly ICapiFeedbackServiceProvider _capiFeedbackServiceProvider;
        private readonly IFeedbackController _feedbackController;
        private readonly IFeatureAvailabilityProvider _featureAvailabilityProvider;
        private readonly IClipboardFactory _clipboardFactory;
        private readonly IScreenProvider _screenProvider;
        private readonly IScopedSettingsProvider _scopedSettingsProvider;
        private readonly IWindowFactory _windowFactory;
        private readonly IPremiumController _premiumController;
        private readonly IInProductOnboardingManager _inProductOnboardingManager;
        private readonly VBarsOnboarding _vBarsOnboarding;
        private readonly VBarsLockedUIManager _vBarsLockedUIManager;

        private readonly IHotkeyNotifier _hotkeyNotifier;
        private readonly IKeyboardShortcutProvider _keyboardShortcutProvider;

        /// <summary>
        /// Maps each bar id to its view model. TryAdd keeps the first entry for a duplicate id, so
        /// re-adding an id does not replace the stored view model.
        /// </summary>
        private readonly ConcurrentDictionary<VBarId, VBarViewModel> _activeVBarViewModels = new();
        /// <summary>
        /// Holds the rewrite-result and error subscriptions made for the open card. It is disposed
        /// when the card closes and in Stop, so results for a closed card stop reaching the
        /// handlers.
        /// </summary>
        private readonly DisposeBag _updateSub = new();
        /// <summary>
        /// Holds the free-unlock message subscription. It is added in Start only when at least one
        /// bar type is allowed.
        /// </summary>
        private readonly DisposeBag _updateFreeUnlocksSub = new();
        /// <summary>
        /// Throttles the premium call to action, using the delay the premium controller reports. A
        /// click is ignored while throttling only when the one-time-token upgrade flag is on.
        /// </summary>
        private readonly ThrottleDispatcher _isUpgradeDisabled;
        /// <summary>
        /// The pending loading timeout. It is cancelled when a result or a matching error arrives,
        /// and in Stop, so the loading-error card appears only when nothing came back in time.
        /// </summary>
        private readonly DelayedExecution _vBarCardLoadingTimeout;
        /// <summary>
        /// Shared by the 50 ms close after apply and the 3000 ms close of the show-less
        /// notification.
        /// </summary>
        private readonly DelayedExecution _closingDelayed;
        private Option<IVBarsWiringController> _maybeVBarsWiringController;
        /// <summary>
        /// Milliseconds before a pending rewrite is replaced by the loading-error card.
        /// </summary>
        private readonly int _cardLoadingTimeoutMs = 5000;
        /// <summary>
        /// Start time of the latest rewrite request. Loading durations in metrics and feedback are
        /// computed from it. It begins at construction time, so a duration always has a base.
        /// </summary>
        private DateTime _lastVBarLoadStart;
        private Option<IElementInfo> _maybeContextElementInfo;
        private Option<ICardWindow> _maybeCardWindow;
        private Option<CardWindowViewModel> _maybeCardWindowViewModel;
        private Option<IFluidWindow> _maybeFluidWindow;
        private Option<FluidWindowViewModel> _maybeFluidWindowViewModel;

        /// <summary>
        /// The command factories below are assigned on each card show and passed into the card view
        /// models. They stay null until the first card show.
        /// </summary>
        private Func<VBar, ICommand> _onApply;
        private Func<VBar, ICommand> _onDismiss;
        private Func<VBar, ICommand> _onCopy;
        private Func<VBar, ICommand> _onFeedback;
        private Func<VBar, ICommand> _onShowLess;
        private Func<VBar, ICommand> _onPremiumCta;
        /// <summary>
        /// Built per card show as a closure over that card's bar and bar view model. Every empty,
        /// error and result card created afterwards therefore regenerates for that bar.
        /// </summary>
        private Func<RewritePromptType, bool, Action<object>> _onGenerateRewrite;
        private Option<CapiSessionUuid> _maybeCapiSessionUuid;
        private Option<IActiveCheckingContext> _maybeActiveCheckingContext;
        private Option<IVBarCardPositioner> _maybeCardPositioner;
        private Option<ICardSizeCalculator> _maybeCardSizeCalculator;
        private Option<Alerts.Alerts> _maybeAlerts;

        /// <summary>
        /// Set by Start and cleared by Stop. The loading timeout checks it so that a timeout firing
        /// after Stop does nothing.
        /// </summary>
        private bool _isStarted;
        /// <summary>
        /// Captured at Start so that Stop removes hotkeys under the same condition that added them.
        /// </summary>
        private bool _isVBarsAccessibilityEnabled;
        /// <summary>
        /// The callback that marks a bar's alert as hovered (true) or not (false). Show and hide
        /// requests go through it.
        /// </summary>
        private Option<Action<VBarViewModel, bool>> _maybeSetVBarAlertHovered;

        /// <summary>
        /// True when the configuration returns at least one enabled type. It is set before the
        /// settings-based removal in Start, so it can be true while every type is hidden by
        /// settings.
        /// </summary>
        public bool AreVBarsAllowedInCurrentContext { get; private set; }

        /// <summary>
        /// Stores the dependencies and builds the helpers this class owns: two delayed executions,
        /// the upgrade throttle, the onboarding object and the locked-UI manager. The onboarding is
        /// registered with the in-product onboarding manager here, once per controller rather than
        /// once per Start.
        /// </summary>
        public VBarsControllerSafe(
            IDispatcher dispatcher,
            IVBarsConfigurationProvider configuration,
            IDateTimeProvider dateTimeProvider,
            ITaskRunner taskRunner,
            IBusinessMetricTracker businessMetricTracker,
            ICapiFeedbackServiceProvider capiFeedbackServiceProvider,
            IFeedbackController feedbackController,
            IFeatureAvailabilityProvider featureAvailabilityProvider,
            IClipboardFactory clipboardFactory,
            IScreenProvider screenProvider,
            IScopedSettingsProvider scopedSettingsProvider,
            IWindowFactory windowFactory,
            IPremiumController premiumController,
            IInProductOnboardingManager inProductOnboardingManager,
            IVbarsOnboardingStorage vBarsOnboardingStorage,
            IHotkeyNotifier hotkeyNotifier,
            IKeyboardShortcutProvider keyboardShortcutProvider)
        {
            _dispatcher = dispatcher;
            _configuration = configuration;
            _dateTimeProvider = dateTimeProvider;
            _businessMetricTracker = businessMetricTracker;
            _capiFeedbackServiceProvider = capiFeedbackServiceProvider;
            _feedbackController = feedbackController;
            _featureAvailabilityProvider = featureAvailabilityProvider;
            _clipboardFactory = clipboardFactory;
            _screenProvider = screenProvider;
            _inProductOnboardingManager = inProductOnboardingManager;
            _premiumController = premiumController;
            _vBarCardLoadingTimeout = new DelayedExecution(taskRunner);
            _closingDelayed = new DelayedExecution(taskRunner);
            // Gives loading-time math a base before the first request resets it.
            _lastVBarLoadStart = dateTimeProvider.UtcNow;
            // The clipboard thread is fetched once and reused for every copy command.
            _clipboardThread = Some(clipboardFactory.GetClipboardThread());
            _scopedSettingsProvider = scopedSettingsProvider;
            _windowFactory = windowFactory;
            _isUpgradeDisabled = new ThrottleDispatcher(taskRunner, premiumController.UpgradeThrottleDelayInMS);
            _vBarsOnboarding = new VBarsOnboarding(vBarsOnboardingStorage, capiFeedbackServiceProvider, featureAvailabilityProvider);
            _inProductOnboardingManager.RegisterOnboarding(_vBarsOnboarding);
            _hotkeyNotifier = hotkeyNotifier;
            _keyboardShortcutProvider = keyboardShortcutProvider;

            _vBarsLockedUIManager = new VBarsLockedUIManager();
        }

        /// <summary>
        /// Tears down the session. Order matters: keyboard and selection handlers are detached
        /// first, because UnsubscribeFromKeyboardActions reads the checking context that is cleared
        /// further down.
        /// </summary>
        public void Stop()
        {
            // If this ran after the context field is set to None, the selection-changed handler
            // would stay attached to the old checking context.
            UnsubscribeFromKeyboardActions();
            _activeVBarViewModels.Clear();
            // Prevents a pending timeout from swapping in an error card after Stop.
            _vBarCardLoadingTimeout.CancelScheduled();

            _isStarted = false;
            // Copied into a local because the field is set to None below, before the queued
            // dispatcher work runs. The lambda still reaches the controller that was active.
            var maybeVBarWiringController = _maybeVBarsWiringController;
            _dispatcher.InvokeAsync(() =>
                maybeVBarWiringController.IfSome(vBarsWiringController => vBarsWiringController.HideVBars()));
            _updateFreeUnlocksSub?.Dispose();
            _updateSub.Dispose();

            // From here every session field goes back to None, so keyboard callbacks, commands and
            // timeouts that arrive later find nothing to act on.
            _maybeCardPositioner = None;
            _maybeCardSizeCalculator = None;
            _maybeAlerts = None;
            _maybeSetVBarAlertHovered = None;
            _maybeFluidWindow = None;
            _maybeFluidWindowViewModel = None;
            _maybeContextElementInfo = None;
            _maybeCardWindow = None;
            _maybeCardWindowViewModel = None;
            _maybeCapiSessionUuid = None;
            _maybeActiveCheckingContext = None;
            _maybeVBarsWiringController = None;
        }

        /// <summary>
        /// Begins a session. All fields and flags are set before SubscribeToKeyboardActions, which
        /// reads the accessibility flag and the checking context. Keyboard handlers are attached
        /// even when no bar type is allowed and the method returns early.
        /// </summary>
        public void Start(
            IVBarsWiringController vBarsWiringController,
            IElementInfo contextElementInfo,
            Option<CapiSessionUuid> maybeCapiSessionUuid,
            AuthStatus authManagerAuthStatus,
            IActiveCheckingContext activeCheckingContext,
            Option<IReadOnlyModeProvider> maybeReadOnlyModeProvider,
            FluidWindowViewModel fluidWindowViewModel,
            Action<VBarViewModel, bool> setVBarAlertHovered)
        {
            _isStarted = true;
            _isVBarsAccessibilityEnabled = _featureAvailabilityProvider.IsVBarsAccessibilityEnabled;
            _activeVBarViewModels.Clear();
            _maybeFluidWindowViewModel = Some(fluidWindowViewModel);
            _maybeSetVBarAlertHovered = Some(setVBarAlertHovered);
            _maybeVBarsWiringController = Some(vBarsWiringController);
            _maybeContextElementInfo = Some(contextElementInfo);
            _maybeCapiSessionUuid = maybeCapiSessionUuid;
            _maybeActiveCheckingContext = Some(activeCheckingContext);
            SubscribeToKeyboardActions();

            // The enabled-type sequence is enumerated twice: once by Any here and again by ToList.
            var dynEnabledVBarTypes = _configuration.GetEnabledVBarTypes(authManagerAuthStatus, contextElementInfo);
            AreVBarsAllowedInCurrentContext = dynEnabledVBarTypes.Any();

            if (!AreVBarsAllowedInCurrentContext)
            {
                return;
            }

            // Free-unlock tracking is subscribed only for sessions where bars are allowed.
            _updateFreeUnlocksSub.Add(_vBarsLockedUIManager.SubscribeToCapiMessages(vBarsWiringController));

            // The sequence is copied into a list so the settings checks below can remove types
            // from a local copy. Example: with enabled types [Idle, Signaling] and HideIdleVBars
            // true for this app, ShowVBars receives [Signaling].
            var enabledVBarTypes = dynEnabledVBarTypes.ToList();
            CheckAndRemoveForbiddenVBarByContext(VBarType.Signaling, _hideSignalingVBarsSetting);
            CheckAndRemoveForbiddenVBarByContext(VBarType.Idle, _hideIdleVBarsSetting);
            // Local copy so the queued show uses the controller set just above, even if Stop
            // clears the field first.
            var maybeVBarsWiringController = _maybeVBarsWiringController;
            _dispatcher.InvokeAsync(() =>
                maybeVBarsWiringController.IfSome(vbWiringController =>
                    vbWiringController.ShowVBars(
                        () => maybeReadOnlyModeProvider.Map(readOnlyModeProvider => readOnlyModeProvider.IsReadOnly).IfNone(false),
                        enabledVBarTypes.ToArray())));
            return;

            // Removes a type when its hide setting is true for the current executable and domain.
            // A missing context or a missing setting counts as false, so the type stays.
            void CheckAndRemoveForbiddenVBarByContext(VBarType vBarType, string settingName)
            {
                if (_maybeContextElementInfo.Bind(ceInfo => _scopedSettingsProvider.Get<bool>(settingName, ceInfo.ExecutableName, ceInfo.Domain)).IfNone(false))
                {
                    enabledVBarTypes.Remove(vBarType);
                }
            }
        }

        /// <summary>
        /// Registers a bar as active. A new Idle or SelectionAlert bar first un-hovers every
        /// existing Idle bar, so at most the new one is meant to show as hovered. That un-hover
        /// work is queued on the dispatcher, so it completes after this method returns.
        /// </summary>
        public void AddActiveVBar(VBarViewModel vBarVm)
        {
            var vBarType = vBarVm.VBarType;
            if (vBarType is VBarType.Idle or VBarType.SelectionAlert)
            {
                foreach (var existingVBarModel in _activeVBarViewModels.Values.Where(vb => vb.VBarType == VBarType.Idle))
                {
                    TryHideVBar(existingVBarModel);
                }
            }

            // A duplicate id leaves the existing view model in place.
            _activeVBarViewModels.TryAdd(vBarVm.VBarId, vBarVm);
        }

        /// <summary>
        /// Removing an id that is not present is a no-op.
        /// </summary>
        public void RemoveActiveVBar(VBarId vBarId)
        {
            _activeVBarViewModels.TryRemove(vBarId, out _);
        }

        /// <summary>
        /// Prepares the card's helpers and starts loading its content. Window, card and alert
        /// references are stored before the bar lookup. If there is no wiring controller or no bar
        /// for the id, only those references and helpers are updated, and no handlers,
        /// subscriptions or loading card are created.
        /// </summary>
        public async Task OnVBarCardShow(Alerts.Alerts alerts, VBarViewModel vBarVm, ICardWindow cardWindow,
            CardWindowViewModel cardWindowViewModel, IFluidWindow fluidWindow, FluidWindowViewModel fluidWindowViewModel)
        {
            _maybeFluidWindow = Some(fluidWindow);
            _maybeFluidWindowViewModel = Some(fluidWindowViewModel);
            _maybeCardWindow = Some(cardWindow);
            _maybeCardWindowViewModel = Some(cardWindowViewModel);
            _maybeAlerts = Some(alerts);
            vBarVm.IsVBarCardShown = true;

            // The cast requires the concrete CardWindow type. PixelsPerDip is 1.0 at 96 DPI and
            // 1.5 at 144 DPI, and the size calculator uses it to convert measured text.
            var pixelsPerDip = VisualTreeHelper.GetDpi((CardWindow)cardWindow).PixelsPerDip;

            var cardSizeCalculator = new WpfVBarCardSizeCalculator(() => VBarResultViewModel.FontResource,
                // Pixel to DIP coefficient
                pixelsPerDip, VBarResultViewModel.LineHeight, maxInlineCardWidth: 600, minWindowWidth: 149,
                cardWindow: cardWindow);
            // The calculator and positioner are stored so that ShowLoadingCard, GetCardAnchoring
            // and later result updates reuse the same instances for this card.
            _maybeCardSizeCalculator = Some<ICardSizeCalculator>(cardSizeCalculator);

            var cardPositioner =
                new VBarCardPositioner(fluidWindow, cardWindowViewModel, _screenProvider, cardSizeCalculator);
            _maybeCardPositioner = Some<IVBarCardPositioner>(cardPositioner);

            var maybeVBarsWiringController = _maybeVBarsWiringController;

            await maybeVBarsWiringController.Bind(vBarsWiringController =>
                    vBarsWiringController.GetVBar(vBarVm.VBarId)
                        .Map(vBar => (vBar, vBarsWiringController)))
                .IfSomeAsync(async tuple =>
                {
                    var (vBar, vBarsWiringController) = tuple;

                    // The command factories are rebound on every card show. Cards built later for
                    // this bar get commands that act on the bar passed in at that time.
                    _onApply = OnApplyVBarsActionHandler;
                    _onDismiss = OnDismissVBarsActionHandler;
                    _onCopy = OnCopyActionHandler;
                    _onFeedback = OnFeedbackActionHandler;
                    _onShowLess = OnShowLessActionHandler;
                    _onPremiumCta = OnPremiumCtaActionHandler;
                    _onGenerateRewrite = (rewritePromptType, useCache) =>
                        OnGenerateRewriteActionHandler(vBar, rewritePromptType, useCache, vBarVm);

                    // Results are delivered on the dispatcher, so OnRewriteResultReceived can
                    // touch view models directly.
                    _updateSub.Add(vBarsWiringController.MessageRewriteResultReceived
                        .ObserveOn(_dispatcher)
                        .SubscribeX(rewriteResult => { OnRewriteResultReceived(vBar, vBarVm, rewriteResult); }));
                    _updateSub.Add(vBarsWiringController.MessageErrorReceived
                        .ObserveOn(_dispatcher)
                        .SubscribeX(error => { OnMessageErrorReceived(vBar, vBarVm, error); }));
                    // Content loading continues only if the loading card was shown. That requires
                    // the calculator, positioner, card window view model and card window, all of
                    // which are set above.
                    await (await ShowLoadingCard(vBar, vBarVm)).IfSomeAsync(async loadingVm =>
                    {
                        // A preloaded rewrite is used only when signaling bars are enabled.
                        // Otherwise a fresh request is sent with the loading card's anchoring, so
                        // the result card opens on the same side.
                        if (_featureAvailabilityProvider.AreSignalingVBarsEnabled && vBar.IsPreloaded)
                        {
                            await UsePreloadedSuggestion(vBar, vBarVm, loadingVm.Anchoring);
                        }
                        else
                        {
                            GenerateRewriteSuggestion(loadingVm.Anchoring, vBar, vBarVm);
                        }
                    });

                    // Card-show feedback is sent after content loading has started or finished.
                    _capiFeedbackServiceProvider.FeedbackService.Iter(capiFeedback =>
                    {
                        capiFeedback.VBarCardShow(vBar);
                    });
                });
        }

        /// <summary>
        /// Disposing the update subscriptions stops late results and errors from being applied to a
        /// closed card. Close metrics include the bar's rewrite range length and the current text
        /// length (0 without a checking context).
        /// </summary>
        public void OnVBarCardClose(VBarViewModel vBarVm)
        {
            _updateSub?.Dispose();
            vBarVm.IsVBarCardShown = false;
            var id = vBarVm.VBarId;
            var maybeVBarsWiringController = _maybeVBarsWiringController;
            maybeVBarsWiringController.Bind(vBarsWiringController => vBarsWiringController.GetVBar(id))
                .IfSome(vBar =>
                {
                    var textLength = GetCurrentTextLength();
                    _businessMetricTracker.VBarMetrics.VBarCardClose(vBarVm.TrackingVBarId.ToString(), vBar.VBarType,
                        _maybeCapiSessionUuid.Map(x => (string)x), vBar.OriginalTextHash,
                        vBar.RewriteRange.Length, textLength);
                    _capiFeedbackServiceProvider.FeedbackService.Iter(capiFeedback => capiFeedback.VBarCardClose(vBar));
                });
        }

        /// <summary>
        /// Builds the upgrade slot name from the bar type and prompt type. A bar of type Idle with
        /// prompt None gives "vbar_Idle_None". Without rewrite details it gives
        /// "vbar_Idle_unknown".
        /// </summary>
        private static string GetVBarCustomUpgradeSlot(VBar vBar)
            => string.Format("vbar_{0}_{1}", vBar.VBarType, vBar.RewriteDetails
                .Map(d => d.GenerationMetadata.PromptType.ToString())
                .IfNone("unknown"));

        /// <summary>
        /// Priority used when several bars match: lower numbers win. For example, a SelectionAlert
        /// (0) is picked before an Idle bar (1) at the same spot.
        /// </summary>
        private static int GetVBarTypeOrder(VBarType type) =>
            type switch
            {
                VBarType.SelectionAlert => 0,
                VBarType.Idle => 1,
                VBarType.Signaling => 2,
                _ => 3
            };

        /// <summary>
        /// Length of the checking context's current text, or 0 when there is no context.
        /// </summary>
        private int GetCurrentTextLength() =>
            _maybeActiveCheckingContext.Bind(activeCheckingContext => Some(activeCheckingContext.CurrentText.Value.Length))
                .IfNone(0);

        /// <summary>
        /// The close animation is started but not awaited, so callers continue before the window
        /// has closed.
        /// </summary>
        private void CloseVBarCard()
        {
            _maybeCardWindow.IfSomeAsync(async cardWindow => { await cardWindow.CloseAnimated(); });
        }


        /// <summary>
        /// Targets the current selection with isHotkeyPressed set, so a bar can be hovered even
        /// when none is currently displayed.
        /// </summary>
        private void OnOpenShortcutPressed()
        {
            _maybeActiveCheckingContext.Bind(activeCheckingContext => activeCheckingContext.CurrentSelection).IfSome(
                currentSelection => { TryShowVBar(currentSelection, isHotkeyPressed: true); });
        }

        /// <summary>
        /// With no argument, hides whichever Idle or SelectionAlert bar is currently displayed.
        /// </summary>
        private void OnCloseShortcutPressed()
        {
            TryHideVBar();
        }

        private void OnTabShortcutPressed()
        {
        }

        /// <summary>
        /// Selection changes never pass the hotkey flag. They can only move the hover from one
        /// displayed bar to another.
        /// </summary>
        private void OnSelectionChanged(Range newRange)
        {
            TryShowVBar(newRange);
        }

        /// <summary>
        /// Queued on the dispatcher. If a bar is displayed, its card is closed and the cursor range
        /// does not intersect it, that bar is un-hovered and the best bar under the cursor is
        /// hovered. Example: displayed Idle bar over 10–20 and a selection at 25–30 under a
        /// SelectionAlert: the Idle bar is un-hovered and the SelectionAlert is hovered. If no bar
        /// is displayed, only the hotkey path hovers one.
        /// </summary>
        private void TryShowVBar(Range cursorPos, bool isHotkeyPressed = false)
        {
            // Captured before queuing, so the dispatched work uses the callback present at call
            // time even if Stop clears the field first.
            var maybeSetVBarAlertHovered = _maybeSetVBarAlertHovered;
            _dispatcher.InvokeAsync(() =>
            {
                GetDisplayedVBarViewModel().Match(
                    vBarVm =>
                    {
                        if (vBarVm.Range.Intersection(cursorPos).IsNone && !vBarVm.IsVBarCardShown)
                        {
                            maybeSetVBarAlertHovered.IfSome(setVBarAlertHovered =>
                                setVBarAlertHovered(vBarVm, false));
                            SetVBarAlertHoveredFromPosition(cursorPos);
                        }
                    },
                    () =>
                    {
                        if (isHotkeyPressed)
                        {
                            SetVBarAlertHoveredFromPosition(cursorPos);
                        }
                    });
            });

            // Looks in the fluid window's bar list, not the active-bar dictionary. It does nothing
            // when no bar intersects the position.
            void SetVBarAlertHoveredFromPosition(Range position)
            {
                FindVBarViewModel(position).IfSome(vb =>
                    maybeSetVBarAlertHovered.IfSome(setVBarAlertHovered =>
                        setVBarAlertHovered(vb, true)));
            }
        }

        /// <summary>
        /// The default argument is None. On Option, the || operator keeps the given view model when
        /// it is Some and otherwise falls back to the currently displayed one.
        /// </summary>
        private void TryHideVBar(Option<VBarViewModel> maybeVBarVm = default)
        {
            var maybeSetVBarAlertHovered = _maybeSetVBarAlertHovered;
            _dispatcher.InvokeAsync(() =>
            {
                var maybeToHideVBarVm = maybeVBarVm || GetDisplayedVBarViewModel();
                maybeToHideVBarVm.IfSome(vbarVm =>
                    maybeSetVBarAlertHovered.IfSome(setVBarAlertHovered =>
                        setVBarAlertHovered(vbarVm, false)));
            });
        }

        /// <summary>
        /// Only hovered, visible Idle or SelectionAlert bars count as displayed. The `or` pattern
        /// binds before &amp;&amp;, so the type test is grouped on its own. SelectionAlert wins
        /// over Idle.
        /// </summary>
        private Option<VBarViewModel> GetDisplayedVBarViewModel()
        {
            return _activeVBarViewModels.Values
                .Where(vb => vb.VBarType is VBarType.Idle or VBarType.SelectionAlert && vb.IsVBarAlertHovered && vb.IsVisible)
                .OrderBy(vb => GetVBarTypeOrder(vb.VBarType))
                .HeadOrNone();
        }

        /// <summary>
        /// Returns the highest-priority bar of any type whose range intersects the cursor. Returns
        /// None when there is no fluid window view model or no intersecting bar.
        /// </summary>
        private Option<VBarViewModel> FindVBarViewModel(Range cursorPosition)
        {
            return _maybeFluidWindowViewModel.Bind(fluidWindowVm =>
                fluidWindowVm.VBars
                    .Where(vb => vb.Range.Intersection(cursorPosition).IsSome)
                    .OrderBy(vb => GetVBarTypeOrder(vb.VBarType))
                    .HeadOrNone());
        }

        /// <summary>
        /// Attaches the three hotkeys and the selection-changed handler only when accessibility is
        /// enabled. Calling it twice without unsubscribing would attach the handlers twice.
        /// </summary>
        private void SubscribeToKeyboardActions()
        {
            if (_isVBarsAccessibilityEnabled)
            {
                var maybeActiveCheckingContext = _maybeActiveCheckingContext;

                _hotkeyNotifier.AddHotkey(_keyboardShortcutProvider.OpenVBarShortcut, OnOpenShortcutPressed);
                _hotkeyNotifier.AddHotkey(_closeHotkey, OnCloseShortcutPressed);
                _hotkeyNotifier.AddHotkey(_tabHotkey, OnTabShortcutPressed);
                maybeActiveCheckingContext.IfSome(activeCheckingContext =>
                {
                    activeCheckingContext.CurrentSelectionChanged += OnSelectionChanged;
                });
            }
        }

        /// <summary>
        /// Mirrors SubscribeToKeyboardActions. It depends on the flag captured at Start and on the
        /// checking context field not yet being cleared.
        /// </summary>
        private void UnsubscribeFromKeyboardActions()
        {
            var maybeActiveCheckingContext = _maybeActiveCheckingContext;
            if (_isVBarsAccessibilityEnabled)
            {
                _hotkeyNotifier.RemoveHotkey(_keyboardShortcutProvider.OpenVBarShortcut, OnOpenShortcutPressed);
                _hotkeyNotifier.RemoveHotkey(_closeHotkey, OnCloseShortcutPressed);
                _hotkeyNotifier.RemoveHotkey(_tabHotkey, OnTabShortcutPressed);
                maybeActiveCheckingContext.IfSome(activeCheckingContext =>
                {
                    activeCheckingContext.CurrentSelectionChanged -= OnSelectionChanged;
                });
            }
        }

        /// <summary>
        /// Returns None without showing anything if any of the four card pieces is missing.
        /// Otherwise it predicts the card size from the original text, picks an anchoring around
        /// the bar's rectangle, shows the window, fits position and size, and starts the show
        /// animation. The loading view model it returns carries that anchoring for the content that
        /// follows.
        /// </summary>
        private async Task<Option<VBarCardViewModel>> ShowLoadingCard(VBar vBar, VBarViewModel vBarVm)
        {
            var maybeCardSizeCalculator = _maybeCardSizeCalculator;
            var maybeCardPositioner = _maybeCardPositioner;
            var maybeCardWindowViewModel = _maybeCardWindowViewModel;
            var maybeCardWindow = _maybeCardWindow;
            return await maybeCardSizeCalculator
                .SelectMany(_ => maybeCardPositioner, (cardSizeCalculator, cardPositioner) =>
                    (cardSizeCalculator, cardPositioner))
                .SelectMany(_ => maybeCardWindowViewModel,
                    (_, cardWindowViewModel) => (_.cardSizeCalculator, _.cardPositioner, cardWindowViewModel))
                .SelectMany(_ => maybeCardWindow,
                    (_, cardWindow) => (_.cardSizeCalculator, _.cardPositioner, _.cardWindowViewModel, cardWindow))
                .MatchAsync(async tuple =>
                {
                    var (cardSizeCalculator, cardPositioner, cardWindowViewModel, cardWindow) = tuple;

                    // The loading card is created with the current free-unlock count from the
                    // locked-UI manager.
                    var loadingVm =
                        CreateVBarLoadingCardViewModel(vBar.VBarId.ToString(), _vBarsLockedUIManager.FreeUnlocksLeft);

                    var predictedCardSize =
                        await cardSizeCalculator.CalculatePredictedCardSize(vBar.OriginalText, loadingVm);

                    loadingVm.Anchoring = cardPositioner
                        .DetermineAnchoring(vBarVm.VBarRect, predictedCardSize);

                    cardWindowViewModel.CardContentViewModel = loadingVm;
                    // Show runs on the dispatcher at Background priority. A failure is only
                    // logged, so positioning and the animation still run afterwards.
                    await _dispatcher.InvokeAsyncAwait(() =>
                    {
                        try
                        {
                            cardWindow.Show();
                        }
                        catch (Exception)
                        {
                            _logger.Warn("Error while showing vBar card window");
                        }
                    }, DispatcherPriority.Background);

                    await cardPositioner
                        .AdjustVBarCardPositionAndSize(vBar.OriginalText, vBarVm.VBarRect, loadingVm);

                    // The show animation is started without being awaited, so the loading card is
                    // returned while it is still animating in.
                    await _dispatcher.InvokeAsyncAwait(() => { cardWindow.ShowAnimated().DontAwait(); },
                        DispatcherPriority.Background);

                    return Some(loadingVm);
                }, () => None);
        }

        /// <summary>
        /// Copies the preloaded rewrite into the bar. If the rewrite equals the original text,
        /// there is nothing to change and an empty card is shown; otherwise a result card is shown.
        /// The Loaded feedback call sits outside IfSomeAsync, so it runs whether or not preloaded
        /// details exist.
        /// </summary>
        private async Task UsePreloadedSuggestion(VBar vBar, VBarViewModel vBarVm, Option<(VerticalAnchorLocation, HorizontalAnchorLocation)> maybeAnchoring = default)
        {
            await vBar.PreloadedRewriteDetails.IfSomeAsync(async rewriteDetails =>
            {
                vBar.UpdateWithPreloadedRewriteDetails();
                
                if (vBar.OriginalText == rewriteDetails.RewriteText)
                { 
                    await UseNewEmptyCardViewModel(vBar, vBarVm, maybeAnchoring);
                    return;
                }

                await UseNewResultCardViewModel(vBar, vBarVm, maybeAnchoring);
            });
            _capiFeedbackServiceProvider.FeedbackService.Iter(capiFeedback => capiFeedback.VBarCardRewriteShow(vBar, RewriteLoadResultKind.Loaded));
        }

        /// <summary>
        /// The timeout is scheduled before the request is sent. A reply that is slower than 5000 ms
        /// first shows the loading-error card and can then still replace it. The request uses
        /// prompt None, an empty custom prompt and the cache.
        /// </summary>
        private void GenerateRewriteSuggestion((VerticalAnchorLocation, HorizontalAnchorLocation) anchoring, VBar vBar, VBarViewModel vBarVm)
        {
            _vBarCardLoadingTimeout.ScheduleExecution(
                () => OnVBarCardLoadingTimeout(vBar, vBarVm, anchoring), _cardLoadingTimeoutMs).DontAwait();
            CreateAndSendInvokeRewrite(vBar, RewritePromptType.None, "", true);
        }

        /// <summary>
        /// The returned action takes the custom prompt as an object. Anything that is not a string,
        /// including null, becomes an empty prompt. A default-prompt request on a preloaded bar
        /// reuses the preloaded rewrite instead of sending a request.
        /// </summary>
        private Action<object> OnGenerateRewriteActionHandler(VBar vBar, RewritePromptType promptType, bool useCache,
            VBarViewModel vBarVm)
        {
            return maybeCustomPrompt =>
            {
                if (_featureAvailabilityProvider.IsSelectionVBarsOnboardingEnabled)
                {
                    _vBarsOnboarding.OtherRewriteApplied();
                }
                
                if (promptType == RewritePromptType.None && vBar.IsPreloaded)
                {
                    UsePreloadedSuggestion(vBar, vBarVm).DontAwait();
                    return;
                }
                
                var customPrompt = maybeCustomPrompt as string ?? string.Empty;
                CreateAndSendInvokeRewrite(vBar, promptType, customPrompt, useCache);
            };
        }

        /// <summary>
        /// Does nothing when the bar has no rewrite details. Otherwise it records apply metrics and
        /// feedback, asks the wiring controller to replace the bar's range with the rewrite text,
        /// and closes the card after 50 ms.
        /// </summary>
        private ICommand OnApplyVBarsActionHandler(VBar vBar)
        {
            return new ActionCommand(a =>
            {
                vBar.RewriteDetails.IfSome(rewriteDetails =>
                {
                    var businessMetricTracker = _businessMetricTracker;
                    var maybeVBarsWiringController = _maybeVBarsWiringController;
                    var textLength = GetCurrentTextLength();

                    businessMetricTracker.SessionMetrics.TrackApplyStart(vBar.RewriteRange.Length,
                        ApplyChangesSource.vBarGenerated);
                    businessMetricTracker.VBarMetrics.VBarCardRewriteApply(vBar.TrackingVBarId.ToString(), vBar.VBarType,
                        vBar.RewriteDetails.Map(x => x.GenerationMetadata.PromptType).IfNone(RewritePromptType.None),
                        _maybeCapiSessionUuid.Map(x => (string)x), vBar.OriginalTextHash,
                        vBar.RewriteRange.Length, textLength);
                    _capiFeedbackServiceProvider.FeedbackService.Iter(capiFeedback =>
                    {
                        capiFeedback.VBarCardRewriteApply(vBar);
                    });

                    maybeVBarsWiringController.IfSome(vBarsWiringController =>
                            vBarsWiringController.ApplyVBarText(rewriteDetails.RewriteText,
                                    vBar.RewriteRange,
                                    vBar.VBarType)
                                .ContinueWith(task =>
                                {
                                    // A faulted or cancelled apply task counts as Unknown. Any
                                    // status other than Success sends failure feedback, and the
                                    // inserted feedback follows in every case once the task
                                    // finishes.
                                    var result = task.IsFaulted || task.IsCanceled ? ApplyChangesStatus.Unknown : task.Result;
                                    if (result != ApplyChangesStatus.Success)
                                    {
                                        _capiFeedbackServiceProvider.FeedbackService.Iter(
                                            capiFeedback => capiFeedback.VBarCardRewriteApplyFailure(vBar,
                                                result.ToString()));
                                    }

                                    _capiFeedbackServiceProvider.FeedbackService.Iter(
                                        capiFeedback => capiFeedback.VBarInserted(vBar));
                                }));

                    _closingDelayed.ScheduleExecution(CloseVBarCard, 50).DontAwait();
                    
                    // Onboarding is told about the apply only when selection onboarding is
                    // enabled.
                    if (_featureAvailabilityProvider.IsSelectionVBarsOnboardingEnabled)
                    {
                        _vBarsOnboarding.VBarAppliedHandler();
                    }
                });
            });
        }

        /// <summary>
        /// Acts only on signaling bars while alerts are set. It dismisses the underlying text alert
        /// with the vBar origin, sends dismiss feedback and closes the card. Other bar types are
        /// left untouched.
        /// </summary>
        private ICommand OnDismissVBarsActionHandler(VBar vBar)
        {
            return new ActionCommand(a =>
            {
                _maybeAlerts.IfSome(alerts =>
                {
                    if (vBar is SignalingVBar signalingVBar)
                    {
                        alerts.Dismiss(RenderableAlert.TextAlert(signalingVBar.Alert), FeedbackOrigin.Vbar);
                        _capiFeedbackServiceProvider.FeedbackService.Iter(capiFeedback =>
                        {
                            capiFeedback.VBarCardRewriteDismiss(vBar);
                        });
                        CloseVBarCard();
                    }
                });
            });
        }

        /// <summary>
        /// Copies the rewrite text, or an empty string without details, on the dedicated clipboard
        /// thread and waits for it. A clipboard failure is only logged; the copy metrics and both
        /// feedback events are sent either way.
        /// </summary>
        private ICommand OnCopyActionHandler(VBar vBar)
        {
            return new ActionCommand(a =>
            {
                _clipboardThread.Match(
                    thread =>
                    {
                        var textToCopy = vBar.RewriteDetails.Map(x => x.RewriteText).IfNone(string.Empty);
                        try
                        {
                            thread.ExecuteSync(() =>
                            {
                                _clipboardFactory.GetClipboard().SetDataObject(textToCopy, copy: true);
                            });
                        }
                        catch (Exception exception)
                        {
                            _logger.Error(exception, "Failed to copy VBar text to the clipboard.");
                        }
                    },
                    () => _logger.Warn("ClipboardThread is not available"));
                var businessMetricTracker = _businessMetricTracker;
                var textLength = GetCurrentTextLength();
                businessMetricTracker.VBarMetrics.VBarCardRewriteCopy(vBar.TrackingVBarId.ToString(), vBar.VBarType,
                    vBar.RewriteDetails.Map(x => x.GenerationMetadata.PromptType).IfNone(RewritePromptType.None),
                    _maybeCapiSessionUuid.Map(x => (string)x), vBar.OriginalTextHash,
                    vBar.RewriteRange.Length, textLength);
                _capiFeedbackServiceProvider.FeedbackService.Iter(capiFeedback =>
                {
                    capiFeedback.VBarCopied(vBar);
                    capiFeedback.VBarCardRewriteCopy(vBar);
                });
            });
        }

        /// <summary>
        /// Opens the feedback dialog for this bar when a fluid window exists. Screen size comes
        /// from the monitor that holds the concrete FluidWindow. Any other implementation yields a
        /// default rectangle, reported as 0 by 0.
        /// </summary>
        private ICommand OnFeedbackActionHandler(VBar vBar)
        {
            return new ActionCommand(a =>
            {
                _maybeFluidWindow.IfSome(fluidWindow =>
                {
                    var screenBounds = fluidWindow is FluidWindow window
                        ? System.Windows.Forms.Screen.FromHandle(window.NativeHandle).Bounds
                        : default(System.Drawing.Rectangle);
                    _feedbackController.ShowFeedback(
                        _maybeContextElementInfo,
                        UserFeedbackSource.VBars,
                        isPremiumUser: false,
                        showAttachScreenshotOption: false,
                        Some<Action<string, string>>((mood, feedback) => _capiFeedbackServiceProvider.FeedbackService
                            .Iter(feedbackService =>
                                feedbackService.VBarSatisfactionFeedback(vBar, mood, feedback))),
                        suggestionContext: new
                        {
                            ScreenWidth = screenBounds.Width,
                            ScreenHeight = screenBounds.Height,
                            VBarType = vBar.VBarType.ToString(),
                            PromptType = vBar.RewriteDetails
                                .Map(x => x.GenerationMetadata.PromptType.ToString())
                                .IfNone(RewritePromptType.None.ToString())
                        });
                });
            });
        }

        /// <summary>
        /// Idle bars map to the idle setting, and every other type maps to the signaling setting.
        /// The command needs the context, the wiring controller and the card window view model; if
        /// any is missing, nothing happens.
        /// </summary>
        private ICommand OnShowLessActionHandler(VBar vBar)
        {
            return new ActionCommand(a =>
            {
                var hideVBarsSetting = vBar.VBarType == VBarType.Idle
                    ? _hideIdleVBarsSetting
                    : _hideSignalingVBarsSetting;

                var maybeContextElementInfo = _maybeContextElementInfo;
                var maybeVBarsWiringController = _maybeVBarsWiringController;
                var maybeCardWindowViewModel = _maybeCardWindowViewModel;

                maybeContextElementInfo.SelectMany(_ => maybeVBarsWiringController,
                        (contextElementInfo, vBarsWiringController) =>
                            (contextElementInfo, vBarsWiringController))
                    .SelectMany(_ => maybeCardWindowViewModel,
                        (_, cardWindowViewModel) => (_.contextElementInfo, _.vBarsWiringController, cardWindowViewModel))
                    .IfSome(tuple =>
                    {
                        var (contextElementInfo, vBarsWiringController, cardWindowViewModel) = tuple;

                        // Hides this type for 7 days in this executable and domain. Later Start
                        // calls drop it through CheckAndRemoveForbiddenVBarByContext, and the next
                        // line disables it for the running session.
                        _scopedSettingsProvider.Set(hideVBarsSetting, true, TimeSpan.FromDays(7),
                            contextElementInfo.ExecutableName, contextElementInfo.Domain);

                        _capiFeedbackServiceProvider.FeedbackService.Iter(capiFeedback =>
                        {
                            capiFeedback.VBarCardShowLess(vBar);
                        });

                        vBarsWiringController.DynamicDisableVBarTypes(vBar.VBarType);

                        // Location and anchoring are read before the card closes, so the
                        // notification appears where the card was. The cast expects the card
                        // content to be a VBarCardViewModel.
                        var location = cardWindowViewModel.Location;
                        var anchoring = (VBarCardViewModel)cardWindowViewModel.CardContentViewModel;
                        CloseVBarCard();
                        DisplayShowLessNotification(vBar, location, anchoring.Anchoring).DontAwait();
                    });
            });
        }

        /// <summary>
        /// When the one-time-token flag is on and the throttle is active, the click is ignored.
        /// Otherwise the card closes, an upgrade is requested without awaiting, and the click is
        /// tracked with the same slot name that is built into the link's campaign value.
        /// </summary>
        private ICommand OnPremiumCtaActionHandler(VBar vBar)
        {
            return new ActionCommand(_ =>
            {
                if (_featureAvailabilityProvider.IsUpgradeLinkWithOneTimeTokenEnabled && _isUpgradeDisabled.IsThrottling())
                {
                    return;
                }

                var vBarCustomUpgradeSlot = GetVBarCustomUpgradeSlot(vBar);
                var utmTrackingPart = $"utm_medium=internal&utm_source=upHook&client_id=windowsExtension&utm_campaign=windowsExtension_blurredSuggestion_{vBarCustomUpgradeSlot}_pro";
                var uri = new Uri($"https://www.upgrade.example/plans?{utmTrackingPart}");

                CloseVBarCard();
                _premiumController.RequestUpgrade(uri, forcedUpgrade: false, _featureAvailabilityProvider.IsUpgradeLinkWithOneTimeTokenEnabled).DontAwait();
                _businessMetricTracker.GetPremiumButtonClick(
                    MaybeUiType.Loader,
                    GetPremiumPlacement.VBarsMonetizationHook,
                    MaybeRenderEngine.None,
                    GetPremiumBannerType.None,
                    _maybeCapiSessionUuid.Map(x => (string)x),
                    vBarCustomUpgradeSlot);
            });
        }

        /// <summary>
        /// Shows a separate notification card at the given location and anchoring, naming the app
        /// and domain, then closes it after 3000 ms through the shared delayed execution. Nothing
        /// is shown without context info.
        /// </summary>
        private async Task DisplayShowLessNotification(VBar vBar, Point location, (VerticalAnchorLocation, HorizontalAnchorLocation) anchoring)
        {
            await _maybeContextElementInfo.IfSomeAsync(async contextElementInfo =>
            {
                var window = _windowFactory.CreateCardWindow();
                var cardWindowViewModel = new CardWindowViewModel
                {
                    Location = location
                };
                window.DataContext = cardWindowViewModel;

                var showLessNotification = CreateVBarShowLessNotificationViewModel(vBar.VBarId.ToString(),
                    contextElementInfo.ExecutableDescription,
                    contextElementInfo.Domain);

                showLessNotification.Anchoring = anchoring;
                cardWindowViewModel.CardContentViewModel = showLessNotification;

                window.ShowAnimated().DontAwait();
                await _closingDelayed.ScheduleExecution(() => { window.CloseAnimated(); }, 3000);
            });
        }

        /// <summary>
        /// A result whose correlation id differs from this bar's id is dropped unless it is cached,
        /// because cached results are accepted under another id. The bar is then updated, tracked,
        /// the timeout is cancelled and the card is refreshed.
        /// </summary>
        private async void OnRewriteResultReceived(VBar vBar, VBarViewModel vBarVm,
            RewriteResult rewriteResult)
        {
            var isOutdated = rewriteResult.CorrelationId != vBar.VBarId.ToString();
            
            if (isOutdated && !rewriteResult.IsCached)
            {
                _logger.Warn(
                    $"Tried to update VBar with unrelated rewrite. VBarId: {vBar.VBarId}, RewriteId: {rewriteResult.CorrelationId}");
                return;
            }
            
            // Called before the bar is updated, so the first chunk of a stream can be told apart
            // from later ones.
            var isStreamingStarted = vBar.TryMarkStreamingStarted(rewriteResult);
            vBar.UpdateWithRewriteResult(rewriteResult);
            TrackGeneratedResult(vBar, isStreamingStarted, rewriteResult.IsCached, rewriteResult.Kind);
            _vBarCardLoadingTimeout.CancelScheduled();
            await UpdateVBarCardAndAdjustPosition(vBar, vBarVm, rewriteResult);
        }

        /// <summary>
        /// Errors for other bars are logged and ignored. A matching error cancels the timeout,
        /// shows the error card at its actual content size, and reports LimitReached for
        /// service-limit errors and Error for everything else.
        /// </summary>
        private async void OnMessageErrorReceived(VBar vBar, VBarViewModel vBarVm, TextActionError error)
        {
            if (error.CorrelationId != vBar.VBarId.ToString())
            {
                _logger.Warn(String.Format(
                    "Error from the other VBar received. Current VBarId: {0}, Error VBarId: {1}",
                    vBar.VBarId, error.CorrelationId));
                return;
            }

            _vBarCardLoadingTimeout.CancelScheduled();
            var loadingTime = _dateTimeProvider.UtcNow - _lastVBarLoadStart;
            var vmError = CreateVBarErrorCardViewModel(error, _vBarsLockedUIManager.FreeUnlocksLeft, _onGenerateRewrite);
            await UseNewCardViewModel(vBar, vBarVm, vmError, useActualContentSize: true);

            var loadingResult = error.ErrorType is ErrorKindServiceLimitExceeded 
                ? VBarLoadingResult.LimitReached 
                : VBarLoadingResult.Error;
            // Error kinds the switch does not name fall back to FailedOther, the same value used
            // for ErrorKindOther.
            var rewriteLoadResult = error.ErrorType switch
            {
                ErrorKindBackendError _ =>  RewriteLoadResultKind.FailedBackendError,
                ErrorKindBadRequest _ => RewriteLoadResultKind.FailedBadRequest,
                ErrorKindOther _ => RewriteLoadResultKind.FailedOther,
                ErrorKindSensitivity _ => RewriteLoadResultKind.FailedSensitivity,
                ErrorKindServiceLimitExceeded _ => RewriteLoadResultKind.FailedServiceLimitExceeded,
                ErrorKindUnsupportedLanguage _ => RewriteLoadResultKind.FailedUnsupportedLanguage,
                ErrorKindUpdateClient _ => RewriteLoadResultKind.FailedUpdateClient,
                _ => RewriteLoadResultKind.FailedOther
            };
            // True when the bar has no rewrite details.
            var isRewriteActionApplied = vBar.RewriteDetails.IsNone;
            var textLength = GetCurrentTextLength();
            _businessMetricTracker.VBarMetrics.VBarCardLoaded(vBar.TrackingVBarId.ToString(),
                vBar.VBarType, vBar.RewriteDetails.Map(x => x.GenerationMetadata.PromptType).IfNone(RewritePromptType.None),
                _maybeCapiSessionUuid.Map(x => (string)x),
                vBar.OriginalTextHash, loadingResult, loadingTime.TotalMilliseconds,
                isRewriteActionApplied, vBar.RewriteRange.Length, textLength);
            // Feedback errors are caught and logged with the loading time, so a feedback failure
            // does not escape this handler.
            try
            {
                _capiFeedbackServiceProvider.FeedbackService
                    .Iter(capiFeedback =>
                    {
                        capiFeedback.VBarCardRewriteLoaded(vBar, rewriteLoadResult,
                            Convert.ToInt32(loadingTime.TotalMilliseconds));
                        capiFeedback.VBarCardRewriteShow(vBar, rewriteLoadResult);
                    });
            }
            catch (Exception exception)
            {
                _logger.Error(exception, 
                    $"Unexpected error occurred while sending the CAPI feedback (OnMessageErrorReceived / VBarCardLoaded). Loading time = {loadingTime.TotalMilliseconds}");
            }
        }
        /// <summary>
        /// The first streamed chunk reports only streaming-start feedback. Because of the else-if,
        /// that same result is never also tracked as final here. Later partial chunks report
        /// nothing, and a final result reports generated, loaded and shown feedback plus loaded
        /// metrics.
        /// </summary>
        private void TrackGeneratedResult(VBar vBar, bool isStreamingStarted, bool isCached, ResultKind resultKind)
        {
            var loadingTime = _dateTimeProvider.UtcNow - _lastVBarLoadStart;
            if (isStreamingStarted)
            {
                try
                {
                    _capiFeedbackServiceProvider.FeedbackService.Iter(capiFeedback =>
                    {
                        capiFeedback.VBarCardRewriteStreamingStart(vBar, Convert.ToInt32(loadingTime.TotalMilliseconds));
                    });
                }
                catch (Exception exception)
                {
                    _logger.Error(exception, 
                        $"Unexpected error occurred while sending the CAPI feedback (OnRewriteResultReceived / VBarCardStreamingStart). Loading time = {loadingTime.TotalMilliseconds}");
                }
            }

            else if (resultKind == ResultKind.Final)
            {
                // The uphook case wins whenever the free-unlock count exists and is below 1.
                // Examples: Some(0) gives Uphook even for a cached result; None with a cached
                // result gives Cached; None with a fresh result gives Loaded and Success.
                var (capiRewriteLoadResult, loadingResult) =
                    (isCached, isUphook: _vBarsLockedUIManager.FreeUnlocksLeft.Exists(x => x < 1)) switch
                    {
                        (_, true) => (RewriteLoadResultKind.Uphook, VBarLoadingResult.Uphook),
                        (true, false) => (RewriteLoadResultKind.Cached, VBarLoadingResult.Cached),
                        (false, false) => (RewriteLoadResultKind.Loaded, VBarLoadingResult.Success)
                    };

                try
                {
                    _capiFeedbackServiceProvider.FeedbackService.Iter(capiFeedback =>
                    {
                        capiFeedback.VBarGenerated(vBar, loadingTime);
                        capiFeedback.VBarCardRewriteLoaded(vBar, capiRewriteLoadResult,
                            Convert.ToInt32(loadingTime.TotalMilliseconds));
                        capiFeedback.VBarCardRewriteShow(vBar, capiRewriteLoadResult);
                    });
                }
                catch (Exception exception)
                {
                    _logger.Error(exception, 
                        $"Unexpected error occurred while sending the CAPI feedback (OnRewriteResultReceived / VBarCardLoaded). Loading time = {loadingTime.TotalMilliseconds}");
                }

                var textLength = GetCurrentTextLength();
                _businessMetricTracker.VBarMetrics.VBarCardLoaded(vBar.TrackingVBarId.ToString(),
                    vBar.VBarType,
                    vBar.RewriteDetails.Map(x => x.GenerationMetadata.PromptType).IfNone(RewritePromptType.None),
                    _maybeCapiSessionUuid.Map(x => (string)x),
                    vBar.OriginalTextHash, loadingResult, loadingTime.TotalMilliseconds,
                    vBar.IsInitialLoad,
                    vBar.RewriteRange.Length,
                    textLength);
            }
        }

        /// <summary>
        /// Does nothing without a card window view model. A final rewrite equal to the original
        /// text shows the empty card. A result card already on screen is updated in place. Any
        /// other content, such as loading or error, is replaced by a new result card carrying the
        /// cached and final flags.
        /// </summary>
        private async Task UpdateVBarCardAndAdjustPosition(VBar vBar, VBarViewModel vBarVm,
            RewriteResult rewriteResult)
        {
            await _maybeCardWindowViewModel.IfSomeAsync(async cardWindowViewModel =>
            {
                if (vBar.OriginalText == rewriteResult.Rewrite && rewriteResult.Kind == ResultKind.Final) 
                {
                    await UseNewEmptyCardViewModel(vBar, vBarVm);
                    return;
                }

                if (cardWindowViewModel.CardContentViewModel is VBarResultViewModel vBarResultViewModel)
                {
                    await UpdateExistingCardViewModel(vBarResultViewModel, rewriteResult, vBar, vBarVm);
                }
                else
                {
                    await UseNewResultCardViewModel(vBar, vBarVm, isCached: rewriteResult.IsCached, isFinal: rewriteResult.Kind == ResultKind.Final);
                }
            });
        }

        /// <summary>
        /// Keeps the current card's anchoring when its content is a VBarCardViewModel, so the card
        /// does not jump sides between loading, result and error. Only otherwise does it predict a
        /// size and choose an anchoring. It falls back to Below and Left when the window view
        /// model, positioner or calculator is missing.
        /// </summary>
        private async Task<(VerticalAnchorLocation, HorizontalAnchorLocation)> GetCardAnchoring(VBar vBar,
            VBarViewModel vBarVm, VBarCardViewModel vBarCardVm)
        {
            var maybeCardWindowViewModel = _maybeCardWindowViewModel;
            var maybeCardPositioner = _maybeCardPositioner;
            var maybeCardSizeCalculator = _maybeCardSizeCalculator;

            return await maybeCardWindowViewModel
                .SelectMany(cardWindowViewModel => maybeCardPositioner,
                    (cardWindowViewModel, cardPositioner) => (cardWindowViewModel, cardPositioner))
                .SelectMany(_ => maybeCardSizeCalculator,
                    (_, cardSizeCalculator) => (_.cardWindowViewModel, _.cardPositioner, cardSizeCalculator))
                .MatchAsync(async tuple =>
                {
                    var (cardWindowViewModel, cardPositioner, cardSizeCalculator) = tuple;

                    return await Optional(cardWindowViewModel.CardContentViewModel as VBarCardViewModel)
                        .Map(x => x.Anchoring)
                        .IfNoneAsync(async () =>
                        {
                            var predictedCardSize =
                                await cardSizeCalculator.CalculatePredictedCardSize(vBar.OriginalText,
                                    vBarCardVm);
                            return cardPositioner.DetermineAnchoring(vBarVm.VBarRect,
                                predictedCardSize);
                        });
                }, () => (VerticalAnchorLocation.Below, HorizontalAnchorLocation.Left));
        }

        /// <summary>
        /// Partial results only refresh the text. A final result unlocks the bar when the fair
        /// locked UI is on, updates the card with its unlock state, re-fits position and size only
        /// while no scroll bar is visible, and then shows in-product onboarding.
        /// </summary>
        private async Task UpdateExistingCardViewModel(VBarResultViewModel vBarResultViewModel,
            RewriteResult rewriteResult, VBar vBar, VBarViewModel vBarVm)
        {
            if (rewriteResult.Kind == ResultKind.Partial)
            {
                vBarResultViewModel.UpdatePartialResult(vBar);
            }
            else
            {
                if (_featureAvailabilityProvider.IsVBarsMonetizationFairLockedUI)
                {
                    _vBarsLockedUIManager.UnlockVBar(vBar);
                }
                vBarResultViewModel.UpdateFinalResult(vBar, _vBarsLockedUIManager.IsVBarUnlocked(vBar));
                if (!vBarResultViewModel.IsScrollBarVisible)
                {
                    await _maybeCardPositioner.IfSomeAsync(async cardPositioner =>
                    {
                        await cardPositioner.AdjustVBarCardPositionAndSize(vBar.OriginalText,
                            vBarVm.VBarRect, vBarResultViewModel);
                    });
                }

                await vBarResultViewModel.ShowInProductOnboarding();
            }
        }

        /// <summary>
        /// Uses the given anchoring or computes one, then sets the card content. Position and size
        /// adjustment is started without awaiting, so this method returns before the card has been
        /// re-fitted. Nothing is shown without a card window view model.
        /// </summary>
        private async Task UseNewCardViewModel(VBar vBar, VBarViewModel vBarVm,
            VBarCardViewModel vBarCardVm, Option<(VerticalAnchorLocation, HorizontalAnchorLocation)> maybeAnchoring = default, bool useActualContentSize = true)
        {
            var anchoring = await maybeAnchoring.IfNoneAsync(() => GetCardAnchoring(vBar, vBarVm, vBarCardVm));
            vBarCardVm.Anchoring = anchoring;
            var maybeCardWindowViewModel = _maybeCardWindowViewModel;
            var maybeCardPositioner = _maybeCardPositioner;
            maybeCardWindowViewModel.IfSome(cardWindowViewModel =>
            {
                cardWindowViewModel.CardContentViewModel = vBarCardVm;
                maybeCardPositioner.IfSome(cardPositioner =>
                {
                    cardPositioner.AdjustVBarCardPositionAndSize(vBar.OriginalText, vBarVm.VBarRect, vBarCardVm, useActualContentSize).DontAwait();
                });
            });
        }

        /// <summary>
        /// The empty card carries the regenerate callback, so the user can still request another
        /// rewrite.
        /// </summary>
        private async Task UseNewEmptyCardViewModel(VBar vBar, VBarViewModel vBarVm, Option<(VerticalAnchorLocation, HorizontalAnchorLocation)> maybeAnchoring = default) 
        {
            var vmResult = CreateVBarEmptyCardViewModel(vBar.VBarId.ToString(), _vBarsLockedUIManager.FreeUnlocksLeft, _onGenerateRewrite);
            await UseNewCardViewModel(vBar, vBarVm, vmResult, maybeAnchoring, useActualContentSize: true);
        }
        /// <summary>
        /// Without context info, nothing is shown. When the fair locked UI is off, the bar is
        /// always unlocked and shown as unlocked. When it is on, only final results unlock, and the
        /// shown state comes from the locked-UI manager, so a partial result can appear locked.
        /// </summary>
        private async Task UseNewResultCardViewModel(VBar vBar, VBarViewModel vBarVm, Option<(VerticalAnchorLocation, HorizontalAnchorLocation)> maybeAnchoring = default, bool isCached = false, bool isFinal = true)
        {
            await _maybeContextElementInfo.IfSomeAsync(async contextElementInfo =>
            {
                if (!_featureAvailabilityProvider.IsVBarsMonetizationFairLockedUI || isFinal)
                {
                    _vBarsLockedUIManager.UnlockVBar(vBar);
                }
				
                var isVBarUnlocked = !_featureAvailabilityProvider.IsVBarsMonetizationFairLockedUI || _vBarsLockedUIManager.IsVBarUnlocked(vBar);
                var vmResult = CreateVBarResultCardViewModel(vBar, _onGenerateRewrite, _onApply, _onDismiss, _onCopy, _onFeedback, _onShowLess, _onPremiumCta,
                        isCachedResult: isCached, isFinalResult: isFinal, isVBarUnlocked, _vBarsLockedUIManager.FreeUnlocksLeft,
                        _inProductOnboardingManager,
                        () =>
                        {
                            if (_featureAvailabilityProvider.IsSelectionVBarsOnboardingEnabled)
                            {
                                _vBarsOnboarding.CustomRewriteFocused();
                            }
                        },
                        contextElementInfo.ExecutableDescription, 
                        contextElementInfo.Domain,
                        isVBarsOnboardingFixEnabled: _featureAvailabilityProvider.IsVBarsOnboardingFixEnabled,
                        isInlineActionLayoutEnabled: _featureAvailabilityProvider.IsVBarsInlineActionLayoutEnabled);

                // The onboarding object is pointed at the newest result card and bar, so its
                // handlers act on what is on screen.
                _vBarsOnboarding.VBarResultViewModel = vmResult;
                _vBarsOnboarding.CurrentVBar = vBar;
                
                // isFinal is passed as the useActualContentSize flag.
                await UseNewCardViewModel(vBar, vBarVm, vmResult, maybeAnchoring, isFinal);

                if (isFinal)
                {
                    await vmResult.ShowInProductOnboarding();
                }

                // A premium-obscured card records a premium button show with the same slot name
                // the upgrade click uses.
                if (vmResult is { IsPremiumObscuredCard: true })
                {
                    _businessMetricTracker.GetPremiumButtonShow(
                        MaybeUiType.Loader,
                        GetPremiumPlacement.VBarsMonetizationHook,
                        MaybeRenderEngine.None,
                        GetPremiumBannerType.None,
                        _maybeCapiSessionUuid.Map(x => (string)x),
                        GetVBarCustomUpgradeSlot(vBar));
                }
            });
        }

        /// <summary>
        /// Ignored after Stop. Otherwise it replaces the card content with the loading-error card,
        /// reusing the current card's id or a new GUID when the content is not a VBarCardViewModel.
        /// An ObjectDisposedException raised here is logged at info level.
        /// </summary>
        private async void OnVBarCardLoadingTimeout(VBar vBar, VBarViewModel vBarVm, Option<(VerticalAnchorLocation, HorizontalAnchorLocation)> maybeAnchoring = default)
        {
            if (!_isStarted)
            {
                return;
            }
            
            await _maybeCardWindowViewModel.IfSomeAsync(async cardWindowViewModel =>
            {
                try
                {
                    var vBarCardViewModel = cardWindowViewModel.CardContentViewModel as VBarCardViewModel;
                    var vmId = vBarCardViewModel?.Id ?? Guid.NewGuid().ToString();
                    var vmLoadingError = CreateVBarLoadingErrorCardViewModel(vmId, _vBarsLockedUIManager.FreeUnlocksLeft, _onGenerateRewrite);

                    await UseNewCardViewModel(vBar, vBarVm, vmLoadingError, maybeAnchoring, useActualContentSize: true);
                }
                catch (ObjectDisposedException)
                {
                    _logger.Info("Trying to access FreeUnlocksLeft after stopping the controller");
                }
            });
        }

        /// <summary>
        /// Does nothing without a wiring controller. The bar id becomes the correlation id that
        /// OnRewriteResultReceived and OnMessageErrorReceived compare against. The request is
        /// scoped to the bar's rewrite range, and the load start time is reset before sending.
        /// </summary>
        private void CreateAndSendInvokeRewrite(VBar vBar, RewritePromptType rewritePromptType, string customPrompt = "", bool useCache = true)
        {
            _maybeVBarsWiringController.IfSome(vBarsWiringController =>
            {
                var textActionsScope = new ScopeSessionText
                {
                    Range_Optional = ToProtocolRange(vBar.RewriteRange)
                };
                var invokeRewrite = new InvokeRewrite(vBar.VBarId.ToString(),
                    rewritePromptType.ToBackendRequestType(customPrompt),
                    options: new Dictionary<string, JsonValue>(),
                    textActionsScope,
                    extraParameters: new Dictionary<string, JsonValue>(),
                    additionalContext: null);

                _lastVBarLoadStart = _dateTimeProvider.UtcNow;
            
                // Loading-start feedback is sent only when vBar feedback is enabled and the wiring
                // controller reports no cached result for this exact request.
                if (_featureAvailabilityProvider.IsVBarFeedbackEnabled 
                    && !vBarsWiringController.IsCachedResult(invokeRewrite))
                {
                    _capiFeedbackServiceProvider.FeedbackService.Iter(capiFeedback =>
                    {
                        capiFeedback.VBarCardRewriteLoadingStart(vBar);
                    });
                }

                vBarsWiringController.SendInvokeRewriteCommand(invokeRewrite, useCache);
            });
        }

        /// <summary>
        /// Copies the start and end of the domain range into the protocol range type used by the
        /// rewrite scope.
        /// </summary>
        private Range_ ToProtocolRange(Range vBarRange)
        {
            return new Range_
            {
                Start = vBarRange.Start,
                End = vBarRange.End
            };
        }
    }
}
