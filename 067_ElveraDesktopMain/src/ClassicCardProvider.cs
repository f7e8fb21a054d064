/*
 * Turns each assistant card into a content, header and footer view model triple and routes the
 * user actions raised by those view models to the revision listener and the other injected
 * collaborators. GetCardUI is the entry point: it switches on the card type, builds the content
 * through one of the Create methods, then builds a header and either reuses or builds a footer.
 * Every subscription made along the way is paired with an unsubscribe action added to one shared
 * DisposeBag, which OnStop clears. Between calls the provider keeps the current card view model,
 * the last footer and the cancellation source handed out with the most recent no-alerts card.
 */
using System.Linq;
using System.Threading;
using System.Windows.Media;
using Elvera.Desktop.Core;
using Elvera.Desktop.Core.Alerts;
using Elvera.Desktop.Core.ReadersAttention;
using Elvera.Desktop.Main.Actions;
using Elvera.Desktop.Main.Controllers.Assistant;
using Elvera.Desktop.Main.Controllers.OverlayMode;
using Elvera.Desktop.Main.UserInterface.KeyTakeaways;
using Elvera.Desktop.Main.Utils;
using Elvera.Services.Auth.Interfaces;
using Elvera.Services.IxtaVia;
using Elvera.Services.Premium;
using Elvera.UI.Classic.Assistant;
using Elvera.UI.Classic.KeyTakeaways.ViewModels;
using Elvera.UI.Classic.Options;
using Elvera.UI.Classic.Premium;
using Elvera.UI.Classic.RevisionPopup.Enums;
using Elvera.UI.Classic.RevisionPopup.Interfaces;
using Elvera.UI.Classic.RevisionPopup.ViewModels;
using Elvera.UI.Classic.ToneDetector.Models;
using Elvera.UI.Common;
using Elvera.UI.Common.Utils.Assets;
using Elvera.Utils;
using Elvera.Utils.Disposable;

namespace Elvera.Desktop.Main
{
    /// <summary>
    /// Contract the assistant controller uses to obtain card UI and to stop or interrupt it;
    /// ClassicCardProvider implements GetCardUI explicitly, so it is reachable only through this
    /// interface.
    /// </summary>
    internal interface ICardProvider
    {
        (IContent content, IHeaderContent header, IFooterContent footer) GetCardUI(AssistantCardDeck deck,
            AssistantCard assistantCard);

        /// <summary>
        /// Releases the subscriptions collected while cards were built.
        /// </summary>
        void OnStop();
        /// <summary>
        /// Cancels the token handed out with the most recent no-alerts card, if any.
        /// </summary>
        void CancelHidingNoAlertsCard();
    }

    public partial class ClassicCardProvider : ICardProvider
    {
        /// <summary>
        /// Collects an unsubscribe action for nearly every event hookup made below; OnStop clears
        /// it, and nothing else empties it between cards, so entries accumulate across calls.
        /// </summary>
        private readonly DisposeBag _disposeBag = DisposeBag.Empty;

        private readonly EmotionController _emotionController;
        private readonly IRevisionModelListener _revisionListener;
        private readonly OptionsViewModel _optionsViewModel;
        private readonly IReadersAttentionManager _attentionManager;
        private readonly IAuthManager _authManager;
        private readonly IStandWithUkraineSettingsProvider _standWithUkraineSettingsProvider;
        private readonly IPremiumUpgradeCardProvider _premiumUpgradeCardProvider;
        private readonly ITextLengthProvider _textLengthProvider;
        private readonly IAppliedSuggestionCounter _appliedSuggestionCounter;
        private readonly IAssetManager _assetManager;
        private readonly IBufferCardNavigationListener _bufferCardNavigationListener;
        /// <summary>
        /// Card shown by the last GetCardUI call; footer handlers such as OnAccepted read this
        /// field at click time, so a reused footer acts on the newest card.
        /// </summary>
        private AssistantCardViewModel _currentCardViewModel;
        /// <summary>
        /// Footer returned by the last call, kept so a follow-up key-point card for the same alert
        /// can reuse it.
        /// </summary>
        private FooterViewModel _previousFooterViewModel;
        /// <summary>
        /// Replaced with a new source for each no-alerts card; the previous source is cancelled but
        /// not disposed.
        /// </summary>
        private CancellationTokenSource _hideCancellationTokenSource;

        /// <summary>
        /// Reads through the auth chain with no null checks, so a session with user info must exist
        /// whenever a header is built.
        /// </summary>
        private bool IsPremiumUser => _authManager.AuthController.AuthSession.UserInfo.IsPremium;

        internal ClassicCardProvider(EmotionController emotionController,
            IRevisionModelListener revisionModelListener,
            OptionsViewModel optionsViewModel,
            IReadersAttentionManager attentionManager,
            IAuthManager authManager,
            IStandWithUkraineSettingsProvider standWithUkraineSettingsProvider,
            IPremiumUpgradeCardProvider premiumUpgradeCardProvider,
            ITextLengthProvider textLengthProvider,
            IAppliedSuggestionCounter appliedSuggestionCounter,
            IAssetManager assetManager,
            IBufferCardNavigationListener bufferCardNavigationListener)
        {
            _emotionController = emotionController;
            _revisionListener = revisionModelListener;
            _optionsViewModel = optionsViewModel;
            _attentionManager = attentionManager;
            _authManager = authManager;
            _standWithUkraineSettingsProvider = standWithUkraineSettingsProvider;
            _premiumUpgradeCardProvider = premiumUpgradeCardProvider;
            _textLengthProvider = textLengthProvider;
            _appliedSuggestionCounter = appliedSuggestionCounter;
            _assetManager = assetManager;
            _bufferCardNavigationListener = bufferCardNavigationListener;
        }

        (IContent, IHeaderContent, IFooterContent) ICardProvider.GetCardUI(AssistantCardDeck deck,
            AssistantCard assistantCard)
        {
            // First emotion's icon, or null when the emotion list is null or has no emotions; a
            // null icon keeps the tone detector hidden in the footer.
            var emotionIcon = _emotionController.EmotionList?.Emotions.FirstOrDefault()?.Icon;

            // The previous card is captured before the field is reset so the key-point branch can
            // carry state across; card types with no case leave the content null.
            var previousCardViewModel = _currentCardViewModel;
            var showFooter = false;
            FooterViewModel footerContent = null;
            _currentCardViewModel = default;

            // Cancels any pending hide tied to the previous no-alerts card before the displayed
            // card changes.
            CancelHidingNoAlertsCard();

            switch (assistantCard.CardType)
            {
                case AssistantCardType.StandWithUkraine:
                    _currentCardViewModel = CreateStandWithUkraineViewModel(assistantCard);
                    showFooter = true;
                    break;

                case AssistantCardType.PremiumUpgradeCard:
                    var premiumCard = CreatePremiumUpgradeCardViewModel(assistantCard);
                    _revisionListener.OnPremiumCardShown(premiumCard.CardType);
                    _currentCardViewModel = premiumCard;
                    showFooter = true;
                    break;

                case AssistantCardType.RevisionAlert:
                    _currentCardViewModel = CreateRevisionAlertCardViewModel(assistantCard);
                    showFooter = true;
                    break;

                case AssistantCardType.BufferCard:
                    _currentCardViewModel = CreateBufferCardViewModel(assistantCard);
                    showFooter = true;
                    break;

                case AssistantCardType.FullSentenceRewriteAlert:
                    _currentCardViewModel = CreateFullSentenceRewriteAlertViewModel(assistantCard);
                    showFooter = true;
                    break;

                // No-alerts cards get a fresh token passed to the listener with the zero-state
                // flag, and keep showFooter false, as do emotion and learn-more cards.
                case AssistantCardType.NoAlerts:
                    var noAlertsViewModel = CreateNoAlertsViewModel(emotionIcon);
                    //Setup HideCancellationToken CancellationToken for this cardViewModel
                    _hideCancellationTokenSource = new CancellationTokenSource();
                    _revisionListener.OnNoAlertsCardShown(_hideCancellationTokenSource.Token,
                        noAlertsViewModel.IsZeroState);
                    _currentCardViewModel = noAlertsViewModel;
                    break;
                case AssistantCardType.Emotion:
                    _currentCardViewModel = CreateEmotionViewModel(assistantCard);
                    break;

                // Example: if the last card was a key-point card for alert id 7 and this card's
                // alert id is also 7, the new view model copies the old one's key-point flag and
                // side and the previous footer is reused; for id 8 a fresh card and footer are
                // built.
                case AssistantCardType.KeyPointCard:
                    if (previousCardViewModel is KeyPointAlertViewModel prevKeyPointVM &&
                        prevKeyPointVM.Model.Id == assistantCard.TextAlert.Id)
                    {
                        _currentCardViewModel = CreateKeyPointAlertViewModel(assistantCard, prevKeyPointVM);
                        footerContent = _previousFooterViewModel;
                    }
                    else
                    {
                        _currentCardViewModel = CreateKeyPointAlertViewModel(assistantCard);
                    }

                    showFooter = true;
                    break;

                case AssistantCardType.InfoCard:
                    _currentCardViewModel = CreateHeatmapInfoCardViewModel(_attentionManager);
                    showFooter = true;
                    break;

                case AssistantCardType.LearnMoreCard:
                    _currentCardViewModel = CreateLearnMoreViewModel(assistantCard);
                    showFooter = false;
                    break;
            }

            // The upsell button shows only for non-premium users whose card asks for it; the "is
            // true" and "?? false" checks let a null card fall back to no upsell and a standard
            // header.
            var headerContent = new HeaderViewModel(_optionsViewModel,
                IsPremiumUser is false && _currentCardViewModel?.ShowTopbarPremiumUpsellButton is true,
                _currentCardViewModel?.IsCustomHeader ?? false,
                _revisionListener);
            // A header is created on every call and its upgrade click goes through
            // OnPremiumUpgrade, which always reports the website source.
            headerContent.PremiumUpgrade += OnPremiumUpgrade;
            _disposeBag.Add(Disposable.Create(() => { headerContent.PremiumUpgrade -= OnPremiumUpgrade; }));

            // Builds a new footer only when the key-point branch did not supply one, then records
            // it for the next call.
            footerContent ??= GetFooter(deck, assistantCard, showFooter, emotionIcon);
            _previousFooterViewModel = footerContent;

            return (_currentCardViewModel, headerContent, footerContent);
        }

        public void OnStop()
        {
            _disposeBag.Clear();
        }

        public void CancelHidingNoAlertsCard()
        {
            _hideCancellationTokenSource?.Cancel();
        }

        /// <summary>
        /// Builds the footer for a card: navigation visibility comes from the card type, next and
        /// previous availability from the deck, and the dictionary button from the alert when there
        /// is one.
        /// </summary>
        private FooterViewModel GetFooter(AssistantCardDeck deck,
            AssistantCard assistantCard,
            bool isNavigationVisible,
            ImageSource emotionIcon)
        {
            var footerContent = new FooterViewModel(_currentCardViewModel, isNavigationVisible,
                assistantCard.TextAlert?.HasAddToDictinary ?? false);
            footerContent.IsNextEnabled = deck.HasNextCard();
            footerContent.IsPreviousEnabled = deck.HasPreviousCard();
            // Tone detector starts hidden and is shown only for card types other than emotion,
            // premium upgrade and buffer, outside premium decks, when the emotion controller
            // allows it and an icon exists.
            footerContent.IsToneDetectorVisible = false;
            if (assistantCard?.CardType != AssistantCardType.Emotion &&
                assistantCard?.CardType != AssistantCardType.PremiumUpgradeCard &&
                assistantCard?.CardType != AssistantCardType.BufferCard &&
                deck.DeckType != DeckType.Premium)
            {
                footerContent.IsToneDetectorVisible = _emotionController.CanShowEmotionCard() && emotionIcon != null;
                footerContent.ToneDetectorIcon = emotionIcon;
            }

            // Local handler capturing this footer; it acts only when the current card is a modal
            // card and applies the accept and dismiss visibility that card returns for the chosen
            // option.
            void OnModalOptionClicked(string modalOption)
            {
                if (_currentCardViewModel is ModalCardViewModel modalCardViewModel)
                {
                    var (isAcceptVisible, isDismissVisible) = modalCardViewModel.OnModalOptionAccepted(modalOption);
                    footerContent.SetFooterButtonsVisibility(isAcceptVisible, isDismissVisible);
                }
            }

            footerContent.Accepted += OnAccepted;
            footerContent.Dismissed += OnDismissed;
            footerContent.AddedToDictionary += OnAddedToDictionary;
            footerContent.ToneDetectorSelected += OnToneDetectorSelected;
            footerContent.NextCardSelected += OnNextCardSelected;
            footerContent.PreviousCardSelected += OnPreviousCardSelected;
            footerContent.ModalOptionClicked += OnModalOptionClicked;
            // One action removes all seven handlers, so a reused footer keeps its subscriptions
            // until OnStop clears the bag.
            _disposeBag.Add(Disposable.Create(() =>
            {
                footerContent.Accepted -= OnAccepted;
                footerContent.Dismissed -= OnDismissed;
                footerContent.AddedToDictionary -= OnAddedToDictionary;
                footerContent.ToneDetectorSelected -= OnToneDetectorSelected;
                footerContent.NextCardSelected -= OnNextCardSelected;
                footerContent.PreviousCardSelected -= OnPreviousCardSelected;
                footerContent.ModalOptionClicked -= OnModalOptionClicked;
            }));
            return footerContent;
        }

        /// <summary>
        /// Builds the card with a web helper using the configured preferred browser and forwards
        /// its acknowledgement to the listener.
        /// </summary>
        private StandWithUkraineViewModel CreateStandWithUkraineViewModel(AssistantCard assistantCard)
        {
            var standWithUkraineVm = new StandWithUkraineViewModel(
                assistantCard.TextAlert,
                new WebHelper(_standWithUkraineSettingsProvider.PreferredBrowser),
                AcceptButtonStyle.StandWithUkraine);
            standWithUkraineVm.Acknowledged += _revisionListener.OnAcknowledgeAlert;
            _disposeBag.Add(Disposable.Create(() =>
            {
                standWithUkraineVm.Acknowledged -= _revisionListener.OnAcknowledgeAlert;
            }));
            return standWithUkraineVm;
        }

        /// <summary>
        /// The provider chooses the premium card from the alerts and the free-card flag; GetCardUI
        /// separately reports the resulting card type to the listener.
        /// </summary>
        private PremiumUpgradeCardViewModel CreatePremiumUpgradeCardViewModel(AssistantCard assistantCard)
        {
            var premiumCardVm = _premiumUpgradeCardProvider.GetPremiumCard(_revisionListener,
                assistantCard.PremiumAlerts, assistantCard.IsFreePremiumCard);
            // Upgrade clicks on the card go straight to the listener with whatever source the card
            // supplies, unlike the header route.
            premiumCardVm.UpgradeClicked += _revisionListener.OnPremiumUpgrade;
            _disposeBag.Add(Disposable.Create(() => { premiumCardVm.UpgradeClicked -= _revisionListener.OnPremiumUpgrade; }));            
            return premiumCardVm;
        }

        /// <summary>
        /// Seeds the card with the applied-suggestion count, whether the text has more than one
        /// word and the tone icon; its ShowToneDetector event opens the tone detector.
        /// </summary>
        private NoAlertsViewModel CreateNoAlertsViewModel(ImageSource toneDetectorIcon)
        {
            var noAlertsVm = new NoAlertsViewModel(
                _appliedSuggestionCounter.AppliedSuggestionsCount,
                _textLengthProvider.HasMultipleWords,
                toneDetectorIcon);

            noAlertsVm.ShowToneDetector += OnShowToneDetector;
            _disposeBag.Add(Disposable.Create(() => { noAlertsVm.ShowToneDetector -= OnShowToneDetector; }));

            return noAlertsVm;
        }
        
        /// <summary>
        /// Both SuggestionApplied and Accepted end in the listener's OnApplySuggestion; learn-more
        /// clicks go to OnShowLearnMore.
        /// </summary>
        private RevisionAlertCardViewModel CreateRevisionAlertCardViewModel(AssistantCard assistantCard)
        {
            var revisionCardVm = new RevisionAlertCardViewModel(_assetManager,
                assistantCard.TextAlert, assistantCard.CurrentText);
            revisionCardVm.SuggestionApplied += SuggestionApplied;
            revisionCardVm.Accepted += _revisionListener.OnApplySuggestion;
            revisionCardVm.LearnMoreClicked += _revisionListener.OnShowLearnMore;
            _disposeBag.Add(Disposable.Create(() =>
            {
                revisionCardVm.SuggestionApplied -= SuggestionApplied;
                revisionCardVm.Accepted -= _revisionListener.OnApplySuggestion;
                revisionCardVm.LearnMoreClicked -= _revisionListener.OnShowLearnMore;
            }));

            return revisionCardVm;
        }

        /// <summary>
        /// Wires the same three events as the revision card, but the view model is built from the
        /// alert alone.
        /// </summary>
        private FullSentenceRewriteAlertCardViewModel
            CreateFullSentenceRewriteAlertViewModel(AssistantCard assistantCard)
        {
            var fullSentenceCardVm = new FullSentenceRewriteAlertCardViewModel(assistantCard.TextAlert);
            fullSentenceCardVm.SuggestionApplied += SuggestionApplied;
            fullSentenceCardVm.Accepted += _revisionListener.OnApplySuggestion;
            fullSentenceCardVm.LearnMoreClicked += _revisionListener.OnShowLearnMore;
            _disposeBag.Add(Disposable.Create(() =>
            {
                fullSentenceCardVm.SuggestionApplied -= SuggestionApplied;
                fullSentenceCardVm.Accepted -= _revisionListener.OnApplySuggestion;
                fullSentenceCardVm.LearnMoreClicked -= _revisionListener.OnShowLearnMore;
            }));
            return fullSentenceCardVm;
        }

        /// <summary>
        /// Sized from the child deck; each DeckChanged event passes that same captured child deck
        /// to the navigation listener.
        /// </summary>
        private BufferCardViewModel CreateBufferCardViewModel(AssistantCard assistantCard)
        {
            var bufferVm = new BufferCardViewModel(assistantCard.ChildDeck.DeckSize);

            void OnDeckChanged() => _bufferCardNavigationListener.OnDeckChange(assistantCard.ChildDeck);

            bufferVm.DeckChanged += OnDeckChanged;
            _disposeBag.Add(Disposable.Create(() => { bufferVm.DeckChanged -= OnDeckChanged; }));
            return bufferVm;
        }

        /// <summary>
        /// Adapts the view model's (suggestion, alert) argument order to the listener's (alert,
        /// suggestion).
        /// </summary>
        private void SuggestionApplied(Suggestion suggestion, TextAlert alert)
        {
            _revisionListener.OnApplySuggestion(alert, suggestion);
        }

        /// <summary>
        /// With a previous card, its state is carried over and removal of its two handlers is
        /// queued in the bag rather than done at once, so it stays subscribed until OnStop.
        /// </summary>
        private KeyPointAlertViewModel CreateKeyPointAlertViewModel(AssistantCard assistantCard,
            KeyPointAlertViewModel prevKeyPointCard = null)
        {
            KeyPointAlertViewModel keyPointCardVm;
            if (prevKeyPointCard != null)
            {
                keyPointCardVm = new KeyPointAlertViewModel(assistantCard.TextAlert, assistantCard.CurrentText,
                    prevKeyPointCard.IsKeyPoint, prevKeyPointCard.CurrentSide);
                _disposeBag.Add(Disposable.Create(() =>
                {
                    prevKeyPointCard.Accepted -= _revisionListener.OnKeyPointAlertAction;
                    prevKeyPointCard.Acknowledged -= _revisionListener.OnAcknowledgeAlert;
                }));
            }
            else
            {
                keyPointCardVm = new KeyPointAlertViewModel(assistantCard.TextAlert, assistantCard.CurrentText);
            }

            // These subscriptions are not added to the bag here; their removal is queued only if a
            // later call reuses this card as the previous one.
            keyPointCardVm.Accepted += _revisionListener.OnKeyPointAlertAction;
            keyPointCardVm.Acknowledged += _revisionListener.OnAcknowledgeAlert;

            return keyPointCardVm;
        }

        /// <summary>
        /// Shows the manager's current prediction and score description and refreshes both whenever
        /// the manager raises either attention event.
        /// </summary>
        private HeatmapInfoCardViewModel CreateHeatmapInfoCardViewModel(IReadersAttentionManager attentionManager)
        {
            var heatmapInfoCardVm = new HeatmapInfoCardViewModel(
                attentionManager.CurrentAttentionPrediction,
                attentionManager.GetDescriptionBasedOnScore());
            heatmapInfoCardVm.Accepted += _revisionListener.OnInfoCardAccept;

            // Both event handlers ignore their arguments and re-read the manager, so the card
            // always shows the manager's latest values.
            void UpdateCardDetails() => heatmapInfoCardVm.SetCardDetails(
                attentionManager.CurrentAttentionPrediction,
                attentionManager.GetDescriptionBasedOnScore());

            void OnAttentionScoreUpdated(float attentionScore) => UpdateCardDetails();

            void OnAttentionPredictionChanged(string title, string description) => UpdateCardDetails();

            attentionManager.AttentionScoreUpdated += OnAttentionScoreUpdated;
            attentionManager.AttentionPredictionChanged += OnAttentionPredictionChanged;
            // Unhooking the manager events too means the card stops refreshing once OnStop clears
            // the bag.
            _disposeBag.Add(Disposable.Create(() =>
            {
                heatmapInfoCardVm.Accepted -= _revisionListener.OnInfoCardAccept;
                attentionManager.AttentionScoreUpdated -= OnAttentionScoreUpdated;
                attentionManager.AttentionPredictionChanged -= OnAttentionPredictionChanged;
            }));

            return heatmapInfoCardVm;
        }

        private void OnPremiumUpgrade()
        {
            _revisionListener.OnPremiumUpgrade(PremiumUpgradeSource.Website);
        }

        private void OnShowToneDetector()
        {
            _revisionListener.OnShowToneDetector();
        }

        private void OnNextCardSelected()
        {
            _revisionListener.OnTryGetNext();
        }

        private void OnPreviousCardSelected()
        {
            _revisionListener.OnTryGetPrevious();
        }

        /// <summary>
        /// Delegates to the card view model current at click time, not the one the footer was built
        /// with.
        /// </summary>
        private void OnAccepted()
        {
            _currentCardViewModel.OnAccepted();
        }

        private void OnDismissed()
        {
            _revisionListener.OnDismissAlert();
        }

        private void OnAddedToDictionary()
        {
            _revisionListener.OnAddToDictionary();
        }

        /// <summary>
        /// Footer tone selection and the no-alerts card's ShowToneDetector event both lead to the
        /// same listener call.
        /// </summary>
        private void OnToneDetectorSelected()
        {
            _revisionListener.OnShowToneDetector();
        }
    }
}
