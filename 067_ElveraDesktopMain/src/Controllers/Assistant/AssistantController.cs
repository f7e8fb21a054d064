/*
 * Connects an assistant popup to an edit field. OnStart subscribes to edit-field, text, highlight,
 * scrolling and emotion events, shows the popup, then starts the state machine. OnStop reverses
 * these steps. Most popup actions and event callbacks become transitions on a StateMachine<State>
 * that begins in StateInitial, and every state shares one AssistantContext built from the injected
 * services. Repeated Apply clicks are throttled by a flag and a deadline that text actualization
 * clears, and a cancellable one-second delay calls OnAlertApplied after each apply. Highlight
 * changes and emotion loss are posted to the dispatcher at background priority before they
 * transition.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Elvera.Desktop.Attachment.EditField;
using Elvera.Desktop.Attachment.Focus;
using Elvera.Desktop.Core;
using Elvera.Desktop.Core.Alerts;
using Elvera.Desktop.Core.Onboarding;
using Elvera.Desktop.Core.ReadersAttention;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Main.Alerts;
using Elvera.Desktop.Main.Controllers.ActiveButton;
using Elvera.Desktop.Main.Controllers.Assistant.States;
using Elvera.Desktop.Main.Controllers.OverlayMode;
using Elvera.Desktop.Main.Premium;
using Elvera.Desktop.Main.UserInterface;
using Elvera.Desktop.Main.UserInterface.Assistant;
using Elvera.Desktop.Main.UserInterface.Assistant.ViewModels;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Desktop.Main.UserInterface.KeyTakeaways;
using Elvera.Desktop.Main.Utils;
using Elvera.Common.Parallel.Tasks;
using Elvera.Domain.TextChecking.Editor;
using Elvera.Services.Auth.Data;
using Elvera.Services.Auth.Interfaces;
using Elvera.Services.CoreApi.Enums;
using Elvera.Services.CoreApi.Models;
using Elvera.Services.Premium;
using Elvera.UI.Classic.Common.Utils;
using Elvera.UI.Classic.Premium;
using Elvera.UI.Classic.RevisionPopup.Interfaces;
using Elvera.UI.Classic.ToneDetector.Models;
using Elvera.UI.Classic.ToneDetector.ViewModels;
using Elvera.UI.Common.Utils.Assets;
using Elvera.Utils;
using Elvera.Utils.Automation;
using Elvera.Utils.Dispatching;
using Elvera.Utils.Disposable;
using Elvera.Common.Batteries.Events;
using Elvera.Utils.PInvoke;
using Elvera.Utils.StateMachine;
using NLog;
using PInvoke;
using static Elvera.Desktop.Gnar.Choice;
using static Elvera.UI.Classic.Assistant.DeckType;
using ActionObserver = Elvera.Common.Abstractions.Reactive.ActionObserver<Elvera.Domain.TextChecking.Editor.ScrollingEvent>;
using MainAlerts = Elvera.Desktop.Main.Alerts.Alerts;
using Disposable = Elvera.Utils.Disposable.Disposable;

namespace Elvera.Desktop.Main.Controllers.Assistant;

/// <summary>
/// Receives callbacks from the edit field, its text controller, the emotion controller and the
/// popup. It turns most of them into state transitions and keeps popup setup, teardown and metrics
/// here.
/// </summary>
internal class AssistantController : ITextControllerListener, 
    IEditFieldControllerListener, 
    IBufferCardNavigationListener, 
    IRevisionModelListener, 
    IEmotionFeedbackListener,
    IAssistantCardNavigator,
    IEmotionControllerListener
{
    /// <summary>
    /// Wait after an apply before OnAlertApplied runs, unless a newer apply or an OnAlertApplied
    /// call cancels it first.
    /// </summary>
    private const int _applySuggestionTimeoutMs = 1000;
    private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
    private readonly IWebOnboardingOperations _webOnboardingOperations;

    /// <summary>
    /// Length of the window in which a second Apply click is rejected if OnTextActualized has not
    /// yet cleared the throttle.
    /// </summary>
    private const int _actualizeTextTimeoutMs = 2000;

    /// <summary>
    /// Holds every subscription made in OnStart, so that OnStop can release them all with one
    /// Clear.
    /// </summary>
    private readonly DisposeBag _disposeBag = new();

    private readonly IDispatcher _dispatcher;
    private readonly EmotionController _emotionController;
    private readonly AssistantContext _context;
    private readonly ITaskRunner _taskRunner;
    /// <summary>
    /// Each forwarded input calls Transition with a lambda that invokes the matching handler on the
    /// current state object.
    /// </summary>
    private readonly StateMachine<State> _stateMachine;
    
    /// <summary>
    /// Cancels the pending delayed OnAlertApplied. It is replaced on each apply, so only the latest
    /// apply's delay can complete.
    /// </summary>
    private CancellationTokenSource _cts = new();

    /// <summary>
    /// Together with the deadline below, this blocks a new apply until the text is actualized or
    /// the deadline passes.
    /// </summary>
    private bool _canApplySuggestion = true;
    private DateTime? _canApplySuggestionTimeout;

    public AssistantController(
        IAssistantControllerListener listener,
        MainAlerts alerts,
        
        IElementFocusInfo elementFocusInfo,
        IDispatcher dispatcher,
        IEditFieldController editFieldController,
        IHighlightsProvider highlightsProvider,
        FluidWindowViewModel fluidWindowViewModel,
        AssistantWindowBase assistantWindow,
        AssistantWindowViewModel assistantWindowViewModel,
        IBusinessMetricTracker businessMetricTracker,
        PremiumManager premiumManager,
        ActiveGButtonController activeGButtonController,
        EmotionController emotionController,
        IAuthManager authManager,
        IWebOnboardingOperations webOnboardingOperations,
        IReadersAttentionManager attentionManager,
        IFeatureAvailabilityProvider featureAvailabilityProvider,
        IAssetManager assetManager,
        OptionsViewModelProvider optionsViewModelProvider,
        ITaskRunner taskRunner,
        IStandWithUkraineSettingsProvider standWithUkraineSettingsProvider)
    {
        _dispatcher = dispatcher;
        _emotionController = emotionController;
        _webOnboardingOperations = webOnboardingOperations;
        _taskRunner = taskRunner;
        // The states reach the services only through this shared context, so a new dependency for
        // a state has to be threaded through here.
        _context = new AssistantContext(listener, alerts, editFieldController,
            highlightsProvider, assistantWindow, fluidWindowViewModel, assistantWindowViewModel,
            businessMetricTracker, premiumManager, activeGButtonController, emotionController,
            authManager, webOnboardingOperations, attentionManager,
            featureAvailabilityProvider, elementFocusInfo,
            assetManager, optionsViewModelProvider,
            standWithUkraineSettingsProvider);

        // The machine gets the dispatcher and task runner and starts in StateInitial before
        // OnStart runs.
        _stateMachine = new StateMachine<State>(dispatcher, taskRunner, new StateInitial(_context));
    }

    public void OnStart(AssistantShowSource assistantShowSource, TextAlert initialAlert)
    {
        _disposeBag.Add(_context.EditFieldController.Listeners.SubscribeWithToken(this));
        _disposeBag.Add(_context.EditFieldController.TextController.Listeners.SubscribeWithToken(this));
        // A plain event cannot go into the bag directly, so the Disposable below unsubscribes it
        // when the bag is cleared.
        _context.HighlightsProvider.HighlightsChanged += OnHighlightsChanged;


        _disposeBag.Add(Disposable.Create(() =>
        {
            _context.HighlightsProvider.HighlightsChanged -= OnHighlightsChanged;
        }));

        _disposeBag.Add(_context.EditFieldController.Editor.Scrolling.Subscribe(new ActionObserver(OnScrolling)));
        _disposeBag.Add(_context.EmotionController.Listeners.SubscribeWithToken(this));

        // This controller is passed for two of the popup's parameters. The subscriptions above are
        // already in place, so events raised while the popup opens are not missed.
        _context.ShowAssistantPopup(this, this, assistantShowSource, initialAlert);
        _context.AssistantWindowViewModel.SetOptionsButtonStatus(false);
        _context.EditFieldController.SetHiddenAlertsVisibility(true);

        // The state machine starts last, once the popup and all subscriptions exist.
        _stateMachine.Transition(x => x.OnStart());
    }

    public void OnStop()
    {
        _context.OnStopped();

        // The stop transition runs before the highlight, heatmap and popup are cleared, so the
        // state can still act on what is visible.
        _stateMachine.Transition(x => x.OnStop());

        _context.HighlightTextAlert(alert: null);
        _context.UpdateHeatmapVisibility(isVisible: false);
        _context.EditFieldController.SetHiddenAlertsVisibility(false);
        _context.AssistantWindowViewModel.SetOptionsButtonStatus(true);
        _context.HideAssistantPopup();

        // Clearing the bag comes last and detaches every listener added in OnStart, including the
        // highlights handler.
        _disposeBag.Clear();
    }
    
    public void OnTextAlertClicked(TextAlert alert)
    {
        _stateMachine.Transition(x => x.OnSelectCard(alert));
    }

    public void OnTextChanged(string text, int textIncrementLength)
    {
        // A null current deck skips the metric, as does any deck type other than KeyTakeaways.
        if (_context.CurrentDeck?.DeckType == KeyTakeaways)
        {
            _context.BusinessMetricTracker.GnarSessionMetrics.KeyTakeawayHeatmapTextEdited.Set(1);
        }
    }

    public void OnTextActualized(string oldText, string newText)
    {
        // Actualized text means the last apply has landed, so the next Apply click is allowed
        // immediately.
        _canApplySuggestion = true;
        _canApplySuggestionTimeout = null;
    }

    private void OnHighlightsChanged(HighlightsChangedEventArgs args)
    {
        // Posted at background priority. The alert lists are read when the callback runs, not when
        // the event fires.
        _dispatcher.InvokeAsyncAwait(() =>
        {
            _context.RefreshHeatmapLegend();
            _stateMachine.Transition(x => x.OnUpdateAlerts(_context.Alerts.RegularAlerts, _context.Alerts.TakeawayAlerts, _context.Alerts.HiddenAlerts));
        }, DispatcherPriority.Background);
    }

    private void OnScrolling(ScrollingEvent scrollingEvent)
    {
        switch (scrollingEvent)
        {
            case ScrollingEvent.Started:
                _context.OnMoveOrScrollStarted();
                break;
            case ScrollingEvent.Ended:
                _context.OnMoveOrScrollEnded();
                break;
            default:
                // Any scrolling value other than Started or Ended throws.
                throw new ArgumentException($"Unknown {nameof(scrollingEvent)}: {scrollingEvent}");
        }
    }

    #region IActionBarModelListeners
    public void OnToneDetected(RawEmotions rawEmotions)
    {

    }
    public void OnAlertApplied(TextAlert alert, Suggestion suggestion)
    {
        // This is called either by the delayed continuation or directly. Cancelling here stops any
        // other pending delayed call.
        _cts?.Cancel();
        _context.SetCursorOnCurrentAlert();
    }

    public void OnFreePremiumAlertInSessionFound()
    {
    }

    #endregion

    #region IAssistantController
    public void OnDeckChange(AssistantCardDeck newDeck)
    {
        _stateMachine.Transition(x => x.OnDeckChange(newDeck));

        // The takeaway metric is recorded after the transition, and only when the new deck is
        // KeyTakeaways.
        if (newDeck.DeckType == KeyTakeaways)
        {
            _context.BusinessMetricTracker.TakeawaysReacted(Choice.Heatmap);
        }
    }

    public void OnApplySuggestion(TextAlert alert, Suggestion suggestion)
    {
        // Example: an apply at t=0 sets the deadline to 2000 ms. A click at 1500 ms with no
        // actualization is logged and ignored, while a click at 2500 ms goes through.
        if (!_canApplySuggestion && DateTime.Now < _canApplySuggestionTimeout)
        {
            _logger.Warn("OnApplySuggestion. User clicked on the Apply button before previous suggestion applied.");
            return;
        }

        _canApplySuggestionTimeout = DateTime.Now.AddMilliseconds(_actualizeTextTimeoutMs);
        _canApplySuggestion = false;
        _context.OnSuggestionApplied();
        _stateMachine.Transition(x => x.OnApplySuggestion(alert, suggestion));

        // The previous delay is cancelled before a new source is created. OnlyOnRanToCompletion
        // means a cancelled delay never reaches OnAlertApplied.
        _cts?.Cancel();
        _cts = new CancellationTokenSource();
        _taskRunner.Delay(_applySuggestionTimeoutMs, _cts.Token).ContinueWith(_ => OnAlertApplied(alert, suggestion), TaskContinuationOptions.OnlyOnRanToCompletion);
    }

    public void OnDismissAlert()
    {
        _stateMachine.Transition(x => x.OnDismissAlert());
    }
    
    public void OnHide()
    {
        _context.Listener.OnHideRequested();
    }

    public void OnAddToDictionary()
    {
        _stateMachine.Transition(x => x.OnAddToDictionary());
    }

    public void OnTryGetPrevious()
    {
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
        _context.PremiumManager.PremiumCardShown(premiumCardType);
    }

    public async void OnPremiumUpgrade(PremiumUpgradeSource source, PremiumCardType? premiumCardType)
    {
        // The foreground window is captured first so that focus can be returned to it after the
        // upgrade or login flow.
        var activeWindowHandle = User32.GetForegroundWindow();
        var setForeground = true;

        if (source == PremiumUpgradeSource.AssistantPopup && premiumCardType != null)
        {
            _context.PremiumManager.PremiumUpgradeClicked((PremiumCardType)premiumCardType);
        }

        if (_context.AuthManager.AuthStatus != AuthStatus.Unauthenticated)
        {
            // The premium check is started but not awaited, so the popup hides and the upgrade
            // begins without waiting for its result.
            _context.PremiumManager.PremiumController.CheckIsPremiumUser().ConfigureAwait(false);
            _context.Listener.OnHideRequested();
            var lensAlerts = _context.Alerts.HiddenAlerts.ToGroupedLensAlerts();
            // The upgrade result decides whether focus is restored. In the login branch,
            // setForeground stays true.
            setForeground = await _context.PremiumManager.PremiumController.StartUpgrade(source, lensAlerts);
        }
        else
        {
            await _context.AuthManager.LogInAsync();
        }

        if (setForeground)
        {
            User32.SetForegroundWindow(activeWindowHandle);
        }
    }

    /// <summary>
    /// The success metric is skipped for the zero state. In both cases the card is hidden three
    /// seconds later.
    /// </summary>
    public async void OnNoAlertsCardShown(CancellationToken cancellationToken, bool isZeroState)
    {
        if (!isZeroState)
        {
            _context.BusinessMetricTracker.SuccessStateShown(_context.EditFieldController.SessionUuid);
        }

        // The delay does not take the token, so cancellation only takes effect at the dispatcher
        // call.
        await _taskRunner.Delay(3000);
        _dispatcher.Invoke(_context.HideNoAlertsCard, DispatcherPriority.Normal, cancellationToken);
    }

    public void OnShowToneDetector()
    {
        _stateMachine.Transition(x => x.OnShowToneDetector());
    }

    public void OnShowLearnMore()
    {
        _context.BusinessMetricTracker.LearnMoreClick();
        _stateMachine.Transition(x => x.OnShowLearnMore());
    }

    /// <summary>
    /// The alert is accepted only when it is confirmed as a key point. Both answers record a
    /// main-point reaction.
    /// </summary>
    public void OnKeyPointAlertAction(TextAlert alert, bool isKeyPoint)
    {
        if (isKeyPoint)
        {
            _context.EditFieldController.AcceptAlert(alert);
            _context.BusinessMetricTracker.TakeawaysMainPointReaction(MainPointChoice.Accept);
        }
        else
        {
            _context.BusinessMetricTracker.TakeawaysMainPointReaction(MainPointChoice.Reject);
        }
    }

    public void OnAcknowledgeAlert(TextAlert alert, bool wasAcknowledged)
    {
        _stateMachine.Transition(x => x.OnAcknowledgeAlert(alert, wasAcknowledged));
    }

    public void OnInfoCardAccept()
    {
        _stateMachine.Transition(x => x.OnInfoCardAccepted());
    }
    #endregion

    #region IEmotionFeedbackListener
    public void OnEmotionFeedbackReceivedBegin(Emotion emotion, EmotionFeedbackOption feedback)
    {
        // Feedback goes to the edit field first. Positive feedback is tracked separately, and any
        // other option is tracked as wrong-tone feedback with its name as text.
        _context.EditFieldController.SendEmotionFeedback(emotion.Name, feedback);

        if (feedback == EmotionFeedbackOption.Positive)
        {
            _context.BusinessMetricTracker.TrackPositiveToneFeedbackProvided(emotion.Name, emotion.IsBrandTone);
        }
        else
        {
            _context.BusinessMetricTracker.TrackWrongToneFeedbackProvided(emotion.Name, emotion.IsBrandTone, feedback.ToString());
        }
    }
    public void OnEmotionFeedbackReceivedEnd(Emotion emotion, EmotionFeedbackOption feedback)
    {
        // Once the emotion controller can show no more cards, the state machine is told that all
        // feedback has been received.
        if (!_emotionController.CanShowEmotionCard())
        {
            _stateMachine.Transition(x => x.OnAllEmotionsFeedbackReceived());
        }
    }
    #endregion

    #region EmotionsListener
    public void OnEmotionDetected(EmotionList emotionList) {}
    public void OnEmotionLost() {
        // Like highlight changes, this transition is posted at background priority rather than run
        // on the caller's thread.
        _dispatcher.InvokeAsyncAwait(() =>
        {
            _stateMachine.Transition(x => x.OnEmotionLost());
        }, DispatcherPriority.Background);
    }
    #endregion

    #region IBufferCardNavigationListener

    public void OnGoBackFromSideCard()
    {
        _stateMachine.Transition(x => x.OnGoBackFromSideCard());
    }

    #endregion
}
