/*
 * Connects the assistant popup's UI callbacks to a state machine over State. The constructor packs
 * its services into one AssistantContext that is shared with every state, and it starts the
 * machine in StateInitial. OnStart subscribes to highlight, suggestion and emotion events, shows
 * the popup and fires the start transition. OnStop reverses this and clears the subscriptions.
 * Most user actions become transitions on the machine. Highlight changes and emotion loss are
 * first posted to the dispatcher at Background priority, and a flag allows only one suggestion
 * apply at a time.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Elvera.Common.Logging;
using Elvera.Common.Parallel.Tasks;
using Elvera.Desktop.Attachment.EditField;
using Elvera.Desktop.Attachment.Focus;
using Elvera.Desktop.Features;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Main.Alerts;
using Elvera.Desktop.Main.Controllers.ActiveButton;
using Elvera.Desktop.Main.Controllers.Assistant.States;
using Elvera.Desktop.Main.Controllers.OverlayMode;
using Elvera.Desktop.Main.Domain;
using Elvera.Desktop.Main.Domain.ToneDetector;
using Elvera.Desktop.Main.Premium;
using Elvera.Desktop.Main.Utils;
using Elvera.Desktop.Main.UserInterface;
using Elvera.Desktop.Main.UserInterface.Assistant;
using Elvera.Desktop.Main.UserInterface.Assistant.ViewModels;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Services.Premium;
using Elvera.Services.Auth.Interfaces;
using Elvera.UI.Classic.Common.Utils;
using Elvera.UI.Classic.Premium;
using Elvera.UI.Classic.RevisionPopup.Controls;
using Elvera.UI.Classic.RevisionPopup.Interfaces;
using Elvera.UI.Classic.ToneDetector.Models;
using Elvera.UI.Classic.ToneDetector.ViewModels;
using Elvera.Desktop.Core.Onboarding;
using Elvera.Utils;
using Elvera.Utils.Disposable;
using Elvera.Utils.Dispatching;
using Elvera.Utils.StateMachine;
using Elvera.UI.Common.Utils.Assets;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking;
using Elvera.Domain.TextChecking.ToneDetector;
using LanguageExt;
using Elvera.UI.SDUI;
using Elvera.Branding;
using Elvera.Env.Utils.Clipboards;
using Elvera.Domain.TextChecking.Suggestions;
using Elvera.Common.Batteries.Events;
using Elvera.Domain.TextChecking.Alerts;
using Elvera.Desktop.Main.Utils.Helpers;

namespace Elvera.Desktop.Main.Controllers.Assistant;

internal class AssistantUIController : IRevisionModelListener, IEmotionFeedbackListener, IAssistantCardNavigator, IEmotionControllerListener
{
    private readonly IDomainToneDetectorViewModel _toneDetectorViewModel;
    private readonly IDispatcher _dispatcher;
    private readonly IEmotionController _emotionController;
    private readonly IActiveCheckingContext _activeCheckingContext;
    private readonly AssistantContext _context;
    private readonly ITaskRunner _taskRunner;
    /// <summary>
    /// Holds what OnStart registers: the emotion listener subscription and a disposable that
    /// removes the two event handlers. OnStop empties it with Clear.
    /// </summary>
    private readonly DisposeBag _disposeBag = new DisposeBag();
    /// <summary>
    /// Each transition lambda calls one State event handler. The handler returns the next state, or
    /// null to stay in the current one.
    /// </summary>
    private readonly StateMachine<State> _stateMachine;
    /// <summary>
    /// Consulted by OnPremiumUpgrade to skip repeated upgrade requests. The delay is the premium
    /// controller's upgrade throttle delay in milliseconds.
    /// </summary>
    private readonly ThrottleDispatcher _isUpgradeDisabled;

    /// <summary>
    /// When true, one suggestion may be applied. OnApplySuggestion clears it, and
    /// OnSuggestionApplied or OnStart set it again. With two quick clicks, the first returns true
    /// and the second returns false until Alerts raise SuggestionApplied.
    /// </summary>
    private bool _canApplySuggestion = true;

    private static readonly ILogger _logger = LoggingManager.GetLogger<AssistantUIController>();

    public AssistantUIController(
        IAssistantControllerListener listener,
        IAlerts alerts,
        IElementFocusInfo elementFocusInfo,
        IDispatcher dispatcher,
        IEditFieldController editFieldController,
        IHighlightsProvider highlightsProvider,
        IFluidWindowViewModel fluidWindowViewModel,
        IAssistantWindowBase assistantWindow,
        IAssistantWindowViewModel assistantWindowViewModel,
        IBusinessMetricTracker businessMetricTracker,
        IPremiumManager premiumManager,
        IActiveGButtonController activeGButtonController,
        IEmotionController emotionController,
        IAuthManager authManager,
        IWebOnboardingOperations webOnboardingOperations,
        IActiveCheckingContext activeCheckingContext,
        IDomainToneDetectorViewModel toneDetectorViewModel,
        IFeatureAvailabilityProvider featureAvailabilityProvider,
        IAddressedSuggestionCounter addressedSuggestionCounter,
        IAssetManager assetManager,
        IOptionsViewModelProvider optionsViewModelProvider,
        ITaskRunner taskRunner,
        ICommonSettingsProvider commonSettingsProvider,
        ISDUIControlProvider sduiControlProvider,
        ISDUIActionsProvider sduiActionsProvider,
        IClipboard clipboard,
        IBrand brand)
    {
        _isUpgradeDisabled = new ThrottleDispatcher(taskRunner, premiumManager.PremiumController.UpgradeThrottleDelayInMS);
        _dispatcher = dispatcher;
        _emotionController = emotionController;
        _activeCheckingContext = activeCheckingContext;
        _toneDetectorViewModel = toneDetectorViewModel;
        _taskRunner = taskRunner;
        // The context must exist before the state machine is created, because StateInitial,
        // CardState and the later states all work through this same instance.
        _context = new AssistantContext(listener, alerts, editFieldController, highlightsProvider, assistantWindow,
            fluidWindowViewModel, assistantWindowViewModel, businessMetricTracker, premiumManager,
            activeGButtonController, emotionController, authManager, webOnboardingOperations, activeCheckingContext,
            featureAvailabilityProvider, addressedSuggestionCounter, elementFocusInfo, assetManager,
            optionsViewModelProvider, commonSettingsProvider, sduiControlProvider, sduiActionsProvider, clipboard,
            brand);
        // StateInitial overrides only OnStart, so other events are ignored until the session
        // starts.
        _stateMachine = new StateMachine<State>(_dispatcher, _taskRunner, new StateInitial(_context));
    }

    public void OnStart(AssistantShowSource assistantShowSource, Option<RenderableAlert> initialAlert,
        bool withEmotionCardOpened, bool withAdvancedIssues)
    {
        // This start metric is paired with ShortFormEnd at the end of OnStop.
        _context.BusinessMetricTracker.ShortFormStart(false);
        _disposeBag.Add(_context.EmotionController.SubscribeListener(this));
        // These handlers are removed only by the disposable added below, when OnStop clears the
        // bag. Calling OnStart twice without OnStop would attach each handler twice.
        _context.HighlightsProvider.HighlightsChanged += OnHighlightsChanged;
        // Re-armed for each session, so an apply that never reported back in an earlier session
        // does not block this one.
        _canApplySuggestion = true;
        _context.Alerts.SuggestionApplied += OnSuggestionApplied;
        _disposeBag.Add(Disposable.Create(() =>
        {
            _context.HighlightsProvider.HighlightsChanged -= OnHighlightsChanged;
            _context.Alerts.SuggestionApplied -= OnSuggestionApplied;
        }));
        _context.ShowAssistantPopup(this, assistantShowSource, initialAlert, withEmotionCardOpened, withAdvancedIssues);
        // The options button stays disabled while the assistant is shown; OnStop enables it again.
        _context.AssistantWindowViewModel.SetOptionsButtonStatus(false);
        _context.Alerts.ShowMutedAlerts();
        // The start transition runs last, after the popup and subscriptions exist. StateInitial
        // begins an unanimated transition and moves to CardState.
        _stateMachine.Transition(x => x.OnStart());
    }

    public void OnStop()
    {
        // The context is told first, and then the machine moves to StateFinal through the base
        // OnStop; a second OnStop leaves StateFinal in place.
        _context.OnStopped();
        _stateMachine.Transition(x => x.OnStop());
        // Passing None clears any highlighted alert in the text.
        _context.HighlightTextAlert(Option<RenderableAlert>.None);
        _context.Alerts.HideMutedAlerts();
        _context.Alerts.HideOnlyHiddenAlerts();
        _context.AssistantWindowViewModel.SetOptionsButtonStatus(true);
        _context.HideAssistantPopup();
        // Drops the emotion subscription and detaches the highlight and suggestion handlers added
        // in OnStart.
        _disposeBag.Clear();
        _context.BusinessMetricTracker.ShortFormEnd();
    }

    public void OnAlertClicked(RenderableAlert alert)
    {
        _stateMachine.Transition(x => x.OnSelectCard(alert));
    }

    internal Option<RenderableAlert> GetCurrentAlert() =>
        _context.CurrentDeck?.CurrentAlert ?? Option<RenderableAlert>.None;

    private void OnHighlightsChanged()
    {
        // The event handler only posts the work. The regular and hidden alerts are read when the
        // posted call runs, not when the event fires.
        _dispatcher.InvokeAsyncAwait(
            () => _stateMachine.Transition(x => x.OnUpdateAlerts(_context.Alerts.RegularAlerts, _context.Alerts.HiddenAlerts)),
            DispatcherPriority.Background);
    }

    private void OnSuggestionApplied(Suggestion suggestion)
    {
        _canApplySuggestion = true;
        // A null relative position is passed, so the context gets no direction for the current
        // alert change.
        _context.CurrentAlertChanged(default(AlertRelativePosition?));
    }

    public bool OnApplySuggestion(AlertId alertId, int suggestionIndex)
    {
        // An unknown alert id returns false without applying anything.
        if (_context.CurrentDeck.Alerts.TryFindAlert(alertId, out var alert))
        {
            // Text alerts need the index below the suggestion count, so with 2 suggestions an
            // index of 2 returns false. Super alerts always return false.
            return alert.Match(
                textAlert => textAlert.Suggestions.Count > suggestionIndex && OnApplySuggestion(textAlert.Suggestions[suggestionIndex]),
                superAlert => false);
        }

        return false;
    }

    public bool OnApplySuggestion(Suggestion suggestion)
    {
        // Rejects the call while a previous apply has not yet been confirmed by the
        // SuggestionApplied event.
        if (!_canApplySuggestion)
        {
            return false;
        }

        // The flag is cleared before the transition, so any apply request made during the
        // transition is rejected. The true result means the request was accepted, not that the
        // text changed.
        _canApplySuggestion = false;
        _context.OnSuggestionApplied();
        _stateMachine.Transition(x => x.OnApplySuggestion(suggestion));
        return true;
    }

    public void OnDismissAlert()
    {
        _stateMachine.Transition(x => x.OnDismissAlert());
    }

    public void OnRemoveLocalAlert(string alertId)
    {
        _stateMachine.Transition(x => x.OnRemoveLocalAlert(alertId));
    }

    public void OnHide()
    {
        // Only asks the listener to hide; the state machine is not touched here.
        _context.Listener.OnHideRequested();
    }

    public void OnAddToDictionary()
    {
        _stateMachine.Transition(x => x.OnAddToDictionary());
    }

    public void OnTryGetPrevious()
    {
        // Forwards to the State handler spelled OntTryGetPrevious.
        _stateMachine.Transition(x => x.OntTryGetPrevious());
    }

    public void OnTryGetNext()
    {
        _stateMachine.Transition(x => x.OnTryGetNext());
    }

    public void OnTransitionOver()
    {
        _stateMachine.Transition(x => x.OnTransitionOver());
    }

    public void OnPremiumCardShown(PremiumCardType premiumCardType)
    {
        // The session id is an Option, which is None when there is no session context.
        var sessionId = _context.ActiveCheckingContext.SessionContext.Map(context => context.SessionId.Value);
        _context.PremiumManager.PremiumCardShown(premiumCardType, false, sessionId);
    }

    /// <summary>
    /// Because this is async void, callers cannot await it, and it returns to them at the first
    /// await.
    /// </summary>
    public async void OnPremiumUpgrade(PremiumUpgradeSource source, PremiumCardType premiumCardType)
    {
        // The hide request comes before the throttle check, so the popup is hidden even when the
        // upgrade is skipped.
        _context.Listener.OnHideRequested();
        // Throttling applies only while the one-time-token upgrade link feature is enabled.
        if (_context.FeatureAvailabilityProvider.IsUpgradeLinkWithOneTimeTokenEnabled && _isUpgradeDisabled.IsThrottling())
        {
            return;
        }

        var sessionId = _context.ActiveCheckingContext.SessionContext.Map(context => context.SessionId.Value);
        // Hidden alerts are passed grouped as lens alerts, together with the same feature flag.
        await _context.PremiumManager.RequestUpgrade(source, premiumCardType,
            _context.Alerts.HiddenAlerts.ToGroupedLensAlerts(), false, false, sessionId,
            _context.FeatureAvailabilityProvider.IsUpgradeLinkWithOneTimeTokenEnabled);
    }

    public async void OnNoAlertsCardShown(CancellationToken cancellationToken, bool isZeroState)
    {
        // The success metric is tracked only outside the zero state, and Iter does nothing when
        // there is no session.
        if (!isZeroState)
        {
            _activeCheckingContext.SessionContext.Iter(context =>
                _context.BusinessMetricTracker.SuccessStateShown(context.SessionId.Value, UiType.Assistant));
        }

        try
        {
            // Waits 3 seconds. Cancellation is caught so that execution still reaches the hide
            // call, which receives the same token.
            await _taskRunner.Delay(3000, cancellationToken);
        }
        catch (TaskCanceledException)
        {
        }

        _dispatcher.InvokeAsyncNoAwait(_context.HideNoAlertsCard, DispatcherPriority.Normal, cancellationToken);
    }

    public void OnShowToneDetector()
    {
        _stateMachine.Transition(x => x.OnShowToneDetector());
    }

    public void OnShowLearnMore()
    {
        _context.BusinessMetricTracker.LearnMoreClick(UiTypeWithInline.Assistant);
        _stateMachine.Transition(x => x.OnShowLearnMore());
    }

    public void OnAcknowledgeAlert(RenderableAlert alert, bool wasAcknowledged)
    {
        _stateMachine.Transition(x => x.OnAcknowledgeAlert(alert, wasAcknowledged));
    }

    public void OnKeyPointAlertAction(RenderableAlert alert, bool isKeyPoint)
    {
        // Key-point marking goes straight to the alerts and causes no state change.
        _context.Alerts.MarkKeyPoint(alert, isKeyPoint);
    }

    public void OnNotify(string controlId, string actionType)
    {
        _stateMachine.Transition(x => x.OnNotify(controlId, actionType));
    }

    public void OnEmotionFeedbackReceivedBegin(Emotion emotion, EmotionFeedback feedback)
    {
        // The tone detector gets every feedback. Positive feedback is tracked on its own and
        // returns; any other value is tracked as wrong tone, with its name as text.
        _toneDetectorViewModel.UserFeedback(emotion, feedback);
        if (feedback == EmotionFeedback.Positive)
        {
            _context.BusinessMetricTracker.TrackPositiveToneFeedbackProvided(emotion.Name, emotion.IsBrandTone);
            return;
        }

        _context.BusinessMetricTracker.TrackWrongToneFeedbackProvided(emotion.Name, emotion.IsBrandTone, feedback.ToString());
    }

    public void OnEmotionFeedbackReceivedEnd(Emotion emotion, EmotionFeedback feedback)
    {
        // Transitions only when the emotion controller can show no further emotion card; otherwise
        // the current state stays.
        if (!_emotionController.CanShowEmotionCard())
        {
            _stateMachine.Transition(x => x.OnAllEmotionsFeedbackReceived());
        }
    }

    /// <summary>
    /// Detected emotions cause no transition through this listener.
    /// </summary>
    public void OnEmotionDetected(EmotionList emotionList)
    {
    }

    public void OnEmotionLost()
    {
        // Deferred to the dispatcher at Background priority, the same way as highlight changes.
        _dispatcher.InvokeAsyncAwait(
            () => _stateMachine.Transition(x => x.OnEmotionLost()),
            DispatcherPriority.Background);
    }

    public void OnGoBackFromSideCard()
    {
        _stateMachine.Transition(x => x.OnGoBackFromSideCard());
    }
}
