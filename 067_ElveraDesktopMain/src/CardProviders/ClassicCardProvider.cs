/*
 * Builds the classic-style UI for one assistant card. GetCardUI picks and builds a view model by
 * card type, then wraps it with a header and a footer into a ClassicCard. Most view models, and
 * every footer, get their events wired to the revision listener or the metric tracker. The
 * matching unsubscribe action goes into one shared dispose bag, which OnStop clears. The most
 * recently built view model is kept in _currentCardViewModel, and the footer's accept action
 * forwards to it. A No Alerts card hands the listener a cancellation token, which is cancelled
 * when the next card is built or when CancelHidingNoAlertsCard is called.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Media;
using Elvera.Branding;
using Elvera.Common.Batteries.Events;
using Elvera.Desktop.Features;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Main.Controllers.Assistant;
using Elvera.Desktop.Main.Controllers.OverlayMode;
using Elvera.Desktop.Main.Domain;
using Elvera.Desktop.Main.Utils;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking;
using Elvera.UI.Classic.Premium;
using Elvera.UI.Classic.RevisionPopup;
using Elvera.UI.Classic.RevisionPopup.Enums;
using Elvera.UI.Classic.RevisionPopup.ViewModels;
using Elvera.UI.Classic.ToneDetector.ViewModels;
using Elvera.UI.Common.Interfaces;
using Elvera.UI.Common.Utils.Assets;
using Elvera.Utils;
using Elvera.Utils.Disposable;
using LanguageExt;
using Elvera.UI.Classic.Options;
using Elvera.UI.Classic.RevisionPopup.Interfaces;

namespace Elvera.Desktop.Main.CardProviders
{
  internal partial class ClassicCardProvider : ICardProvider
  {
    // fields
    private readonly IEmotionController _emotionController;
    private readonly IRevisionModelListener _revisionListener;
    private readonly OptionsViewModel _optionsViewModel;
    private readonly HeaderViewModelProvider _headerViewModelProvider;
    private readonly ICommonSettingsProvider _commonSettingsProvider;
    private readonly IPremiumUpgradeCardProvider _premiumUpgradeCardProvider;
    private readonly ITextLengthProvider _textLengthProvider;
    private readonly IAddressedSuggestionCounter _addressedSuggestionCounter;
    private readonly IAssetManager _assetManager;
    private readonly IBusinessMetricTracker _businessMetricTracker;
    private readonly IActiveCheckingContext _activeCheckingContext;
    private readonly IFeatureAvailabilityProvider _featureAvailabilityProvider;
    private readonly IBrand _brand;

    /// <summary>
    /// Holds the unsubscribe actions queued by GetFooter and the Create methods. GetCardUI does not
    /// clear it, so actions from earlier cards stay queued until OnStop calls Clear.
    /// </summary>
    private readonly DisposeBag _disposeBag = DisposeBag.Empty;
    /// <summary>
    /// Reassigned by each GetCardUI call and read by GetFooter and OnAccepted, so accept always
    /// targets the latest card built. It stays null when no switch branch assigns it, for example
    /// an unlisted card type or a RenderableAlert that is None.
    /// </summary>
    private AssistantCardViewModel _currentCardViewModel;
    /// <summary>
    /// Empty-state index chosen by the last RandomizedNoAlertsViewModel, passed into the next one;
    /// -1 means none has been chosen yet.
    /// </summary>
    private int _previousEmptyStateIndex = -1;
    /// <summary>
    /// Source of the token given to the listener with the current No Alerts card; cancelling it
    /// signals that token.
    /// </summary>
    private CancellationTokenSource _hideCancellationTokenSource;

    // constructors
    public ClassicCardProvider(IEmotionController emotionController, IRevisionModelListener revisionModelListener, OptionsViewModel optionsViewModel,
      HeaderViewModelProvider headerViewModelProvider, ICommonSettingsProvider commonSettingsProvider, IPremiumUpgradeCardProvider premiumUpgradeCardProvider,
      ITextLengthProvider textLengthProvider, IAddressedSuggestionCounter addressedSuggestionCounter, IAssetManager assetManager, 
      IBusinessMetricTracker businessMetricTracker, IActiveCheckingContext activeCheckingContext, IFeatureAvailabilityProvider featureAvailabilityProvider, 
      IBrand brand)
    {
      _emotionController = emotionController;
      _revisionListener = revisionModelListener;
      _optionsViewModel = optionsViewModel;
      _headerViewModelProvider = headerViewModelProvider;
      _commonSettingsProvider = commonSettingsProvider;
      _premiumUpgradeCardProvider = premiumUpgradeCardProvider;
      _textLengthProvider = textLengthProvider;
      _addressedSuggestionCounter = addressedSuggestionCounter;
      _assetManager = assetManager;
      _businessMetricTracker = businessMetricTracker;
      _activeCheckingContext = activeCheckingContext;
      _featureAvailabilityProvider = featureAvailabilityProvider;
      _brand = brand;
    }

    // methods
    ICard ICardProvider.GetCardUI(AssistantCardDeck deck, AssistantCard assistantCard)
    {
      // Icon of the first emotion, or null when there is no emotion list or it is empty; only the
      // No Alerts card uses it.
      var toneEmotion = _emotionController.EmotionList?.Emotions.FirstOrDefault()?.Icon;
      var isNavigationVisible = false;
      var isNavigationCollapsed = false;
      // Cleared first so a card whose branch assigns nothing does not keep the previous card's
      // view model for the footer and accept.
      _currentCardViewModel = null;
      // Cancels the token handed out with an earlier No Alerts card, because that card is being
      // replaced. Calling Cancel on an already cancelled source has no further effect.
      CancelHidingNoAlertsCard();
      switch (assistantCard.CardType)
      {
        case AssistantCardType.StandWithUkraine:
          // When RenderableAlert is None the lambda never runs, leaving the view model null and
          // navigation hidden. Here the first Match branch (text alert) yields the error
          // placeholder, and only the super alert renders a real card.
          assistantCard.RenderableAlert.Iter(alert =>
          {
            alert.Match(_ => _currentCardViewModel = CreateRenderingErrorPlaceholderViewModel(),
                             sa => _currentCardViewModel = CreateStandWithUkraineViewModel(sa));
            isNavigationVisible = true;
          });
          break;
        
        case AssistantCardType.PremiumUpgradeCard:
          var premiumCardVm = CreatePremiumUpgradeCardViewModel(assistantCard);
          // The listener is told the concrete premium card type built by the provider, not the
          // requested UpgradeCardType.
          _revisionListener.OnPremiumCardShown(premiumCardVm.CardType);
          _currentCardViewModel = premiumCardVm;
          // InlineBlurToneGcd collapses the navigation instead of showing it; every other premium
          // type shows it.
          if (premiumCardVm.CardType == PremiumCardType.InlineBlurToneGcd)
          {
            isNavigationCollapsed = true;
          }
          else
          {
            isNavigationVisible = true;
          }
          break;
        case AssistantCardType.NoAlerts:
          var noAlertsVm = CreateNoAlertsViewModel(toneEmotion);
          _hideCancellationTokenSource = new CancellationTokenSource();
          _revisionListener.OnNoAlertsCardShown(_hideCancellationTokenSource.Token, noAlertsVm.IsZeroState);
          _currentCardViewModel = noAlertsVm;
          isNavigationVisible = false;
          break;
        case AssistantCardType.RevisionAlert:
          assistantCard.RenderableAlert.Iter(alert =>
          {
            // This is the reverse of the StandWithUkraine case: a text alert renders a revision
            // card, and a super alert falls back to the placeholder. The current text is passed
            // along with the alert.
            alert.Match(textAlert => _currentCardViewModel = CreateRevisionAlertCardViewModel(textAlert, assistantCard.CurrentText),
                        sa => _currentCardViewModel = CreateRenderingErrorPlaceholderViewModel());
            isNavigationVisible = true;
          });
          break;
        case AssistantCardType.FullSentenceRewriteAlert:
          assistantCard.RenderableAlert.Iter(alert =>
          {
            alert.Match(textAlert => _currentCardViewModel = CreateFullSentenceRewriteAlertViewModel(textAlert),
                        sa => _currentCardViewModel = CreateRenderingErrorPlaceholderViewModel());
            isNavigationVisible = true;
          });
          break;
        case AssistantCardType.Emotion:
          _currentCardViewModel = CreateEmotionViewModel(assistantCard);
          isNavigationVisible = false;
          break;
        case AssistantCardType.LearnMoreCard:
          assistantCard.RenderableAlert.Iter(alert =>
          {
            // Learn-more cards take the whole renderable alert without matching on its kind, and
            // keep navigation hidden.
            _currentCardViewModel = CreateLearnMoreViewModel(alert);
            isNavigationVisible = false;
          });
          break;
      }
      // Built after the switch because the footer reads _currentCardViewModel and the navigation
      // flags set above.
      var headerContent = GetHeader(deck, assistantCard, _optionsViewModel);
      var footerContent = GetFooter(deck, assistantCard, isNavigationVisible, isNavigationCollapsed);
      return new ClassicCard(headerContent, footerContent, _currentCardViewModel);
    }

    public void OnStop() => _disposeBag.Clear();
    public void CancelHidingNoAlertsCard() => _hideCancellationTokenSource?.Cancel();

    private FooterViewModel GetFooter(AssistantCardDeck deck, AssistantCard assistantCard, bool isNavigationVisible, bool isNavigationCollapsed)
    {
      // The add-to-dictionary option follows the alert's HasAddToDictinary field; an absent alert
      // gives false.
      var footerContent = new FooterViewModel(_currentCardViewModel, isNavigationVisible, isNavigationCollapsed, assistantCard.RenderableAlert.Map(
        alert => alert.Fields.HasAddToDictinary).IfNone(false))
      {
        IsNextEnabled = deck.HasNextCard(),
        IsPreviousEnabled = deck.HasPreviousCard()
      };
      // The handlers are instance methods of this provider, so accept and navigation act on
      // whatever card is current when the event fires.
      footerContent.Accepted += OnAccepted;
      footerContent.Dismissed += OnDismissed;
      footerContent.AddedToDictionary += OnAddedToDictionary;
      footerContent.NextCardSelected += OnNextCardSelected;
      footerContent.PreviousCardSelected += OnPreviousCardSelected;
      // Queues the exact reverse of the five subscriptions so that OnStop detaches them all.
      _disposeBag.Add(Disposable.Create(() =>
      {
        footerContent.Accepted -= OnAccepted;
        footerContent.Dismissed -= OnDismissed;
        footerContent.AddedToDictionary -= OnAddedToDictionary;
        footerContent.NextCardSelected -= OnNextCardSelected;
        footerContent.PreviousCardSelected -= OnPreviousCardSelected;
      }));
      return footerContent;
    }

    #region Card view models

    private StandWithUkraineViewModel CreateStandWithUkraineViewModel(SuperAlert superAlert)
    {
      // A new WebHelper is built per card from the user's preferred browser setting as it stands
      // at that moment.
      var standWithUkraineVm = new StandWithUkraineViewModel(
        superAlert,
        new Elvera.Utils.WebHelper(_commonSettingsProvider.PreferredBrowser),
        AcceptButtonStyle.TertiaryGrayWithIcon,
        _brand);
      // Acknowledging goes straight to the listener, and the matching removal is queued on the
      // next line.
      standWithUkraineVm.Acknowledged += _revisionListener.OnAcknowledgeAlert;

      _disposeBag.Add(Disposable.Create(() => standWithUkraineVm.Acknowledged -= _revisionListener.OnAcknowledgeAlert));

      return standWithUkraineVm;
    }

    private PremiumUpgradeCardViewModel CreatePremiumUpgradeCardViewModel(AssistantCard assistantCard)
    {
      // The provider chooses the view model from the card's premium alerts and upgrade type; this
      // method only wires its events.
      var premiumCardVm = _premiumUpgradeCardProvider.GetPremiumCard(assistantCard.PremiumAlerts, assistantCard.UpgradeCardType);
      premiumCardVm.UpgradeClicked += _revisionListener.OnPremiumUpgrade;
      premiumCardVm.DismissClicked += _revisionListener.OnDismissAlert;

      _disposeBag.Add(Disposable.Create(() =>
      {
        premiumCardVm.UpgradeClicked -= _revisionListener.OnPremiumUpgrade;
        premiumCardVm.DismissClicked -= _revisionListener.OnDismissAlert;
      }));

      return premiumCardVm;
    }

    private NoAlertsViewModel CreateNoAlertsViewModel(ImageSource toneDetectorIcon)
    {
      NoAlertsViewModel noAlertsVm;

      // With zero addressed suggestions the randomized variant is used, which also receives the
      // previous index and the session id when a session exists. Any other count uses the plain
      // view model with that count.
      if (_addressedSuggestionCounter.AddressedSuggestionsCount == 0)
      {
        noAlertsVm = new RandomizedNoAlertsViewModel(
          _previousEmptyStateIndex,
          _addressedSuggestionCounter.AddressedSuggestionsCount,
          _textLengthProvider.HasMultipleWords,
          toneDetectorIcon,
          _activeCheckingContext.SessionContext.Map(context => context.SessionId),
          true);
        // Records the index this card picked so the next zero-count card receives it.
        _previousEmptyStateIndex = ((RandomizedNoAlertsViewModel) noAlertsVm).EmptyStateIndex;
      }
      else
      {
        noAlertsVm = new NoAlertsViewModel(_addressedSuggestionCounter.AddressedSuggestionsCount, _textLengthProvider.HasMultipleWords, toneDetectorIcon, true);
      }

      noAlertsVm.ShowToneDetector += OnShowToneDetectorLocal;
      _disposeBag.Add(Disposable.Create(() => noAlertsVm.ShowToneDetector -= OnShowToneDetectorLocal));

      return noAlertsVm;

      // local methods
      void OnShowToneDetectorLocal() => OnShowToneDetector(_emotionController.EmotionList?.Emotions.FirstOrDefault()?.Name);
    }

    private RevisionAlertCardViewModel CreateRevisionAlertCardViewModel(TextAlert textAlert, string currentText)
    {
      var revisionCardVm = new RevisionAlertCardViewModel(_assetManager, textAlert, currentText);
      // SuggestionApplied and Accepted both end in _revisionListener.OnApplySuggestion through
      // separate wrapper methods. Each subscription therefore has its own handler to remove.
      revisionCardVm.SuggestionApplied += SuggestionApplied;
      revisionCardVm.Accepted += OnApplySuggestionLocal;
      revisionCardVm.LearnMoreClicked += _revisionListener.OnShowLearnMore;

      _disposeBag.Add(Disposable.Create(() =>
      {
        revisionCardVm.SuggestionApplied -= SuggestionApplied;
        revisionCardVm.Accepted -= OnApplySuggestionLocal;
        revisionCardVm.LearnMoreClicked -= _revisionListener.OnShowLearnMore;
      }));

      return revisionCardVm;
    }

    private FullSentenceRewriteAlertCardViewModel CreateFullSentenceRewriteAlertViewModel(TextAlert textAlert)
    {
      var fullSentenceCardVm = new FullSentenceRewriteAlertCardViewModel(textAlert);

      // Wired the same way as the revision card, but the view model gets neither the asset manager
      // nor the current text.
      fullSentenceCardVm.SuggestionApplied += SuggestionApplied;
      fullSentenceCardVm.Accepted += OnApplySuggestionLocal;
      fullSentenceCardVm.LearnMoreClicked += _revisionListener.OnShowLearnMore;

      _disposeBag.Add(Disposable.Create(() =>
      {
        fullSentenceCardVm.SuggestionApplied -= SuggestionApplied;
        fullSentenceCardVm.Accepted -= OnApplySuggestionLocal;
        fullSentenceCardVm.LearnMoreClicked -= _revisionListener.OnShowLearnMore;
      }));

      return fullSentenceCardVm;
    }

    private void OnApplySuggestionLocal(Suggestion suggestion) => _revisionListener.OnApplySuggestion(suggestion);

    private EmotionViewModel CreateEmotionViewModel(AssistantCard assistantCard)
    {
      var toneVm = new EmotionViewModel(_assetManager, assistantCard.EmotionList, assistantCard.ToneImprovementAlerts);
      // Empty strings, not null, reach the metric calls when there are no tone improvement alerts.
      var firstToneAlertName = String.Empty;
      var firstToneAlertTone = String.Empty;
      if (assistantCard.ToneImprovementAlerts != null && assistantCard.ToneImprovementAlerts.Any())
      {
        var firstToneAlert = assistantCard.ToneImprovementAlerts.First();
        firstToneAlertName = firstToneAlert.Fields.PName;
        // Tone is optional, and None becomes an empty string.
        firstToneAlertTone = firstToneAlert.Fields.Tone.IfNone(string.Empty);
      }

      // The footer-shown metric fires when the view model is built with its bottom row visible, so
      // every rebuild of an emotion card records it again.
      if (toneVm.IsBottomButtonRowVisible)
      {
        OnSeeSuggestionsFooterShown(firstToneAlertName, firstToneAlertTone);
      }

      toneVm.SeeSuggestionsButtonClicked += OnSeeSuggestions;
      _disposeBag.Add(Disposable.Create(() =>
      {
        toneVm.SeeSuggestionsButtonClicked -= OnSeeSuggestions;
      }));

      return toneVm;
      
      // local methods
      void OnSeeSuggestions() => this.OnSeeSuggestions(assistantCard.ToneDeck.IfNone(assistantCard.ChildDeck), firstToneAlertName,
        firstToneAlertTone);
    }

    private void SuggestionApplied(Suggestion suggestion) => _revisionListener.OnApplySuggestion(suggestion);

    private LearnMoreCardViewModel CreateLearnMoreViewModel(RenderableAlert renderableAlert)
    {
      return new LearnMoreCardViewModel(renderableAlert);
    }

    private RenderingErrorPlaceholderViewModel CreateRenderingErrorPlaceholderViewModel()
    {
      return new RenderingErrorPlaceholderViewModel();
    }
    #endregion

    #region Footer actions

    private void OnCloseAssistant()
    {
      // Hides the assistant first, then records the close click as coming from the classic UI.
      _revisionListener.OnHide();
      _businessMetricTracker.CloseAssistantClick(UiTypeExtended.Classic, false);
    }

    private void OnSeeSuggestions(AssistantCardDeck newDeck, string firstToneAlertName, string firstToneAlertTone)
    {
      // Records the click with the session id when a session exists; the tone is passed before the
      // name.
      _businessMetricTracker.TrackToneDetectorSeeSuggestionsClick(
        _activeCheckingContext.SessionContext.Map(context => context.SessionId.Value), firstToneAlertTone, firstToneAlertName);
    }

    private void OnSeeSuggestionsFooterShown(string firstToneAlertName, string firstToneAlertTone)
    {
      // Same argument order as the click metric: session id, tone, then name.
      _businessMetricTracker.TrackShowToneDetectorSeeSuggestionsFooter(
        _activeCheckingContext.SessionContext.Map(context => context.SessionId.Value), firstToneAlertTone, firstToneAlertName);
    }
    

    #endregion

    #region Header actions
    
    private void OnShowToneDetector(string emotionName)
    {
      // Records the header click with the emotion name, which may be null, before the listener
      // shows the tone detector.
      _businessMetricTracker.TrackToneDetectorHeaderButtonClick(_activeCheckingContext.SessionContext.Map(context => context.SessionId.Value), emotionName);
      _revisionListener.OnShowToneDetector();
    }

    #endregion

    #region Footer actions
    /// <summary>
    /// Navigation only asks the listener to try to move; these handlers change nothing themselves.
    /// </summary>
    private void OnNextCardSelected() => _revisionListener.OnTryGetNext();
    private void OnPreviousCardSelected() => _revisionListener.OnTryGetPrevious();
    /// <summary>
    /// Accept is handled by the current card's view model, while dismiss and add-to-dictionary go
    /// straight to the listener.
    /// </summary>
    private void OnAccepted() => _currentCardViewModel.OnAccepted();
    private void OnDismissed() => _revisionListener.OnDismissAlert();
    private void OnAddedToDictionary() => _revisionListener.OnAddToDictionary();

    #endregion
  }
}
