using System.Collections.Generic;
using System.Linq;
using Elvera.Branding;
using Elvera.Desktop.Attachment.EditField;
using Elvera.Desktop.Attachment.Focus;
using Elvera.Desktop.Core.Onboarding;
using Elvera.Desktop.Features;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Main.Alerts;
using Elvera.Desktop.Main.CardProviders;
using Elvera.Desktop.Main.Controllers.ActiveButton;
using Elvera.Desktop.Main.Controllers.OverlayMode;
using Elvera.Desktop.Main.Domain;
using Elvera.Desktop.Main.Premium;
using Elvera.Desktop.Main.UserInterface.Assistant;
using Elvera.Desktop.Main.UserInterface.Assistant.Enums;
using Elvera.Desktop.Main.UserInterface.Assistant.ViewModels;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Desktop.Main.Utils;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Suggestions;
using Elvera.Env.Utils.Clipboards;
using Elvera.Services.Auth.Interfaces;
using Elvera.UI.Classic.Assistant;
using Elvera.UI.Classic.RevisionPopup.Controls;
using Elvera.UI.Classic.RevisionPopup.Enums;
using Elvera.UI.Classic.RevisionPopup.Interfaces;
using Elvera.UI.Classic.ToneDetector.Models;
using Elvera.UI.Common.Utils.Assets;
using Elvera.UI.SDUI;
using Elvera.Utils;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.Desktop.Main.Controllers.Assistant
{
    /// <summary>
    /// What the assistant's states act on: the decks of cards over the field's alerts, the card
    /// shown and the transition to the next, and the window that shows them. Each action that
    /// changes the card returns the transition to play, or null when the card stays.
    /// </summary>
    internal class AssistantContext : IAssistantCardDeckListener
    {
        private const int CheckmarkDelayMilliseconds = 700;
        private readonly IEditFieldController _editFieldController;
        private readonly IAuthManager _authManager;
        private readonly IAddressedSuggestionCounter _addressedSuggestionCounter;
        private readonly IAssetManager _assetManager;
        private readonly IOptionsViewModelProvider _optionsViewModelProvider;
        private readonly ICommonSettingsProvider _commonSettingsProvider;
        private readonly IBrand _brand;
        private readonly ListenerCollection<IAssistantCardDeckListener> _noListeners = new ListenerCollection<IAssistantCardDeckListener>();
        private AssistantCardDeck? _suggestionsDeck;
        private System.IDisposable? _deckSubscription;
        private ICardProvider? _cardProvider;
        private IRevisionModelListener? _revisionListener;
        private IAssistantCardNavigator? _navigator;

        public AssistantContext(IAssistantControllerListener listener, IAlerts alerts, IEditFieldController editFieldController,
            IHighlightsProvider highlightsProvider, IAssistantWindowBase assistantWindow, IFluidWindowViewModel fluidWindowViewModel,
            IAssistantWindowViewModel assistantWindowViewModel, IBusinessMetricTracker businessMetricTracker,
            IPremiumManager premiumManager, IActiveGButtonController activeGButtonController, IEmotionController emotionController,
            IAuthManager authManager, IWebOnboardingOperations webOnboardingOperations, IActiveCheckingContext activeCheckingContext,
            IFeatureAvailabilityProvider featureAvailabilityProvider, IAddressedSuggestionCounter addressedSuggestionCounter,
            IElementFocusInfo elementFocusInfo, IAssetManager assetManager, IOptionsViewModelProvider optionsViewModelProvider,
            ICommonSettingsProvider commonSettingsProvider, ISDUIControlProvider sduiControlProvider,
            ISDUIActionsProvider sduiActionsProvider, IClipboard clipboard, IBrand brand)
        {
            Listener = listener;
            Alerts = alerts;
            _editFieldController = editFieldController;
            HighlightsProvider = highlightsProvider;
            AssistantWindowViewModel = assistantWindowViewModel;
            BusinessMetricTracker = businessMetricTracker;
            PremiumManager = premiumManager;
            EmotionController = emotionController;
            _authManager = authManager;
            ActiveCheckingContext = activeCheckingContext;
            FeatureAvailabilityProvider = featureAvailabilityProvider;
            _addressedSuggestionCounter = addressedSuggestionCounter;
            _assetManager = assetManager;
            _optionsViewModelProvider = optionsViewModelProvider;
            _commonSettingsProvider = commonSettingsProvider;
            _brand = brand;
        }

        public IAssistantControllerListener Listener { get; }

        public IAlerts Alerts { get; }

        public IHighlightsProvider HighlightsProvider { get; }

        public IAssistantWindowViewModel AssistantWindowViewModel { get; }

        public IBusinessMetricTracker BusinessMetricTracker { get; }

        public IPremiumManager PremiumManager { get; }

        public IEmotionController EmotionController { get; }

        public IActiveCheckingContext ActiveCheckingContext { get; }

        public IFeatureAvailabilityProvider FeatureAvailabilityProvider { get; }

        public AssistantCardDeck CurrentDeck { get; private set; }

        public RevisionViewModel? RevisionViewModel { get; private set; }

        /// <summary>
        /// The card view is built by the card provider only when the window asks for it, so the
        /// provider is made on that first request.
        /// </summary>
        private ICardProvider CardProvider => _cardProvider ??= CreateCardProvider();

        public void ShowAssistantPopup(AssistantUIController controller, Elvera.Desktop.Gnar.AssistantShowSource assistantShowSource,
            Option<RenderableAlert> initialAlert, bool withEmotionCardOpened, bool withAdvancedIssues)
        {
            _revisionListener = controller;
            _navigator = controller;
            _addressedSuggestionCounter.Reset();
            _suggestionsDeck = new AssistantCardDeck(DeckType.Suggestions, null, Alerts, _editFieldController,
                PremiumManager.PremiumController, BusinessMetricTracker, ActiveCheckingContext, FeatureAvailabilityProvider);
            _deckSubscription = _suggestionsDeck.Listeners.SubscribeWithToken(this);
            CurrentDeck = _suggestionsDeck;
            initialAlert.Iter(alert => CurrentDeck.SetCurrentCardForAlert(alert));
            if (withAdvancedIssues)
            {
                CurrentDeck.JumpToAdvancedIssues();
            }
            else if (withEmotionCardOpened && EmotionController.EmotionList != null)
            {
                CurrentDeck.JumpToEmotionCard(EmotionController.EmotionList, true, None);
            }

            RevisionViewModel = new RevisionViewModel();
            AssistantWindowViewModel.AssistantContent = RevisionViewModel;
            AssistantWindowViewModel.ShowAssistantPopup(AssistantPopupType.Default);
            HighlightTextAlert(CurrentDeck.CurrentAlert);
        }

        public void HideAssistantPopup()
        {
            AssistantWindowViewModel.HideAssistantPopup();
            AssistantWindowViewModel.AssistantContent = null;
        }

        public void OnStopped()
        {
            _deckSubscription?.Dispose();
            _cardProvider?.OnStop();
        }

        public TransitionArgs CreateTransitionArgs(AnimationType animationType, SlideDirection slideDirection, string checkmarkText = "") =>
            new TransitionArgs(() => CardProvider.GetCardUI(CurrentDeck, CurrentDeck.CurrentAssistantCard),
                () => _navigator?.OnTransitionOver(), animationType, slideDirection,
                animationType == AnimationType.CheckmarkShow ? CheckmarkDelayMilliseconds : 0, checkmarkText);

        public void OnSuggestionApplied() => _addressedSuggestionCounter.Increment();

        public TransitionArgs? ApplySuggestion(Suggestion suggestion) =>
            CurrentDeck.CurrentAlert.Match(
                alert => Alerts.ApplySuggestion(alert, suggestion)
                    ? MoveOnFrom(alert, AnimationType.CheckmarkShow)
                    : null,
                () => null);

        public TransitionArgs? DismissAlert() =>
            CurrentDeck.CurrentAlert.Match(
                alert =>
                {
                    _addressedSuggestionCounter.Increment();
                    Alerts.Dismiss(alert, null);
                    return MoveOnFrom(alert, AnimationType.CardSlide);
                },
                () => null);

        public TransitionArgs? AddToDictionary() =>
            CurrentDeck.CurrentAlert.Match(
                alert =>
                {
                    _addressedSuggestionCounter.Increment();
                    Alerts.AddToDictionary(alert);
                    return MoveOnFrom(alert, AnimationType.CheckmarkShow);
                },
                () => null);

        public TransitionArgs? RemoveLocalAlert(string alertId) =>
            Alerts.AllRenderableAlerts.FindAlert(new Elvera.Domain.TextChecking.Alerts.AlertId(alertId)).Match(
                alert =>
                {
                    Alerts.Skip(alert);
                    return CurrentDeck.CurrentAlert.Exists(current => current.Id == alert.Id)
                        ? MoveOnFrom(alert, AnimationType.CardSlide)
                        : null;
                },
                () => null);

        public TransitionArgs? AllEmotionsFeedbackReceived() => OnGoBackFromSideCard();

        public TransitionArgs? TryGetNext() =>
            CurrentDeck.HasNextCard()
                ? Show(CurrentDeck.Alerts.GetNextAlert(CurrentDeck.CurrentAlert.Map(alert => alert.Location + 1).IfNone(0)),
                    SlideDirection.RightToLeft)
                : null;

        public TransitionArgs? TryGetPrevious() =>
            CurrentDeck.HasPreviousCard()
                ? Show(CurrentDeck.Alerts.GetPrevAlert(CurrentDeck.CurrentAlert.Map(alert => alert.Location).IfNone(int.MaxValue)),
                    SlideDirection.LeftToRight)
                : null;

        /// <summary>
        /// A card whose alert is gone moves on to the alert after it; otherwise the card stays.
        /// </summary>
        public TransitionArgs? UpdateAlerts(IRenderableAlertCollection? alerts, IEnumerable<HiddenAlert>? hiddenAlerts) =>
            CurrentDeck.CurrentAlert.Match(
                current => CurrentDeck.Alerts.TryFindAlert(current.Id, out _) ? null : MoveOnFrom(current, AnimationType.CardSlide),
                () => CurrentDeck.CurrentAssistantCard.CardType == AssistantCardType.NoAlerts && CurrentDeck.Alerts.Count > 0
                    ? Show(CurrentDeck.Alerts.HeadOrNone(), SlideDirection.RightToLeft)
                    : null);

        public TransitionArgs? SelectCard(RenderableAlert alert) =>
            CurrentDeck.CurrentAlert.Exists(current => current.Id == alert.Id)
                ? null
                : Show(Some(alert), SlideDirection.None);

        public TransitionArgs? OnEmotionDetected(EmotionList emotion) => null;

        /// <summary>
        /// A tone card whose tones are gone goes back to the suggestions.
        /// </summary>
        public TransitionArgs? OnEmotionLost() =>
            CurrentDeck.CurrentAssistantCard.CardType == AssistantCardType.Emotion ? OnGoBackFromSideCard() : null;

        public TransitionArgs? OnShowToneDetector()
        {
            if (EmotionController.EmotionList == null)
            {
                return null;
            }

            CurrentDeck.JumpToEmotionCard(EmotionController.EmotionList, true, None);
            return CreateTransitionArgs(AnimationType.CardSlide, SlideDirection.RightToLeft);
        }

        public TransitionArgs OnShowLearnMore()
        {
            CurrentDeck.JumpToLearnMore();
            return CreateTransitionArgs(AnimationType.CardSlide, SlideDirection.RightToLeft);
        }

        public TransitionArgs? OnGoBackFromSideCard()
        {
            CurrentDeck = _suggestionsDeck ?? CurrentDeck;
            CurrentDeck.SetCurrentCardForAlert(CurrentDeck.CurrentAlert.IsSome ? CurrentDeck.CurrentAlert : CurrentDeck.Alerts.HeadOrNone(), true);
            return CreateTransitionArgs(AnimationType.CardSlide, SlideDirection.LeftToRight);
        }

        public TransitionArgs? OnAcknowledgeAlert(RenderableAlert alert, bool wasAcknowledged)
        {
            Alerts.Acknowledge(alert, wasAcknowledged);
            return wasAcknowledged ? MoveOnFrom(alert, AnimationType.CheckmarkShow) : null;
        }

        public TransitionArgs? OnNotify(string controlId, string actionType)
        {
            Alerts.Notify(controlId, actionType);
            return null;
        }

        public void HighlightTextAlert(Option<RenderableAlert> alert) =>
            alert.Iter(shown => Alerts.SetCurrentAlert(shown, AlertRelativePosition.Silent));

        public void CurrentAlertChanged(AlertRelativePosition? position) => HighlightTextAlert(CurrentDeck.CurrentAlert);

        /// <summary>
        /// The empty card's time is up: the assistant closes when it still shows it.
        /// </summary>
        public void HideNoAlertsCard()
        {
            if (CurrentDeck.CurrentAssistantCard.CardType == AssistantCardType.NoAlerts)
            {
                Listener.OnHideRequested();
            }
        }

        public void OnDeckChange(AssistantCardDeck newDeck, bool isBackward) => CurrentDeck = newDeck ?? _suggestionsDeck ?? CurrentDeck;

        /// <summary>
        /// After the alert is gone: the next alert after its place, else the one before, else the
        /// empty card.
        /// </summary>
        private TransitionArgs MoveOnFrom(RenderableAlert alert, AnimationType animationType)
        {
            var alerts = CurrentDeck.Alerts;
            var next = alerts.GetNextAlert(alert.Location).Where(found => found.Id != alert.Id);
            CurrentDeck.SetCurrentCardForAlert(next.IsSome ? next : alerts.GetPrevAlert(alert.Location));
            HighlightTextAlert(CurrentDeck.CurrentAlert);
            return CreateTransitionArgs(animationType, animationType == AnimationType.CheckmarkShow ? SlideDirection.None : SlideDirection.RightToLeft);
        }

        private TransitionArgs? Show(Option<RenderableAlert> alert, SlideDirection slideDirection)
        {
            if (alert.IsNone)
            {
                return null;
            }

            CurrentDeck.SetCurrentCardForAlert(alert);
            HighlightTextAlert(alert);
            return CreateTransitionArgs(slideDirection == SlideDirection.None ? AnimationType.None : AnimationType.CardSlide, slideDirection);
        }

        private ICardProvider CreateCardProvider() =>
            new ClassicCardProvider(EmotionController, _revisionListener, _optionsViewModelProvider.OptionsViewModel,
                new HeaderViewModelProvider(_authManager, _assetManager, EmotionController), _commonSettingsProvider,
                PremiumManager.PremiumUpgradeCardProvider, new TextLengthProvider(ActiveCheckingContext), _addressedSuggestionCounter,
                _assetManager, BusinessMetricTracker, ActiveCheckingContext, FeatureAvailabilityProvider, _brand);
    }
}
