/*
 * Connects an SDUI feed stack to the assistant's feed view model. Whenever the stack's current
 * feed changes, its cards are wrapped as a list of SuggestionFeedCard, and changes to the feed's
 * current card become card movements (a card plus its position relative to the last one). Those
 * movements drive the footer state and the slide or fade transitions, applied on the dispatcher.
 * SDUI card, feed, settings and close events are wired in the constructor and unwired through the
 * DisposeBag on Dispose. Show places the view model and picks the first feed or card;
 * InteractionReady fires at most once, after loading ends, content renders and OnAssistantOpened
 * is called.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using DynamicData;
using Elvera.Branding;
using Elvera.Common.Batteries;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Diagnostics;
using Elvera.Common.Reactive;
using Elvera.Common.Reactive.Wrappers;
using Elvera.Desktop.Features.Labels;
using Elvera.Desktop.Main.UserInterface.Assistant.Enums;
using Elvera.Domain.Models.SDUI;
using Elvera.Domain.TextChecking.Suggestions;
using Elvera.SDUI.Core;
using Elvera.UI.Classic.Assistant;
using Elvera.UI.Classic.Options;
using Elvera.UI.Classic.RevisionPopup.Controls;
using Elvera.UI.Classic.RevisionPopup.Enums;
using Elvera.UI.SDUI;
using Elvera.UI.SDUI.Events;
using Elvera.UI.SDUI.Feed;
using Elvera.UI.SDUI.Native;
using Elvera.UI.SDUI.SDUICardClasses;
using Elvera.Utils.Disposable;
using Elvera.Utils.Dispatching;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.Desktop.Main.UserInterface.AssistantPopup
{
  public partial class AssistantPopup : IDisposable
  {
    private readonly IDispatcher _dispatcher;
    private readonly IAssistantFeedWindowViewModel _assistantWindowViewModel;
    private readonly ISDUINativeControlFactory _nativeControlFactory;
    private readonly ISDUIEvents _sduiEvents;
    private readonly IInitialCardDecider _cardDecider;
    private readonly DisposeBag _subs = new DisposeBag();
    private readonly IObservableProperty<Option<SDUIFeed>> _currentFeed;
    /// <summary>
    /// The card to display and where it sits relative to the previous one. It is the single source
    /// for SelectedCard, the footer update and the visual transition.
    /// </summary>
    private readonly ObservableProperty<Option<(AssistantFeedCard card, AlertRelativePosition position)>> _cardMovement = new(None, true);
    /// <summary>
    /// The current feed's cards after wrapping; None while no feed is current.
    /// </summary>
    private readonly ObservableProperty<Option<IObservableList<SuggestionFeedCard>>> _currentFeedCards = new(None, true);
    private readonly AssistantFeedViewModel _currentFeedViewModel = new();

    private readonly SDUIFeedStack _feedStack;
    private Option<OptionsPopup> _optionsPopup;
    /// <summary>
    /// Index of the last shown card within the current cards, or -1 when nothing or the "no
    /// suggestions" card is shown. UpdateCard compares against it to choose Next or Previous.
    /// </summary>
    private int _lastCardIndex = -1;
    /// <summary>
    /// Card asked for by Show that has not been selected yet. It is cleared once SetCurrentCard
    /// succeeds and retried when cards arrive while the empty card is showing.
    /// </summary>
    private Option<SDUIComponentId> _initialCardId;
    /// <summary>
    /// This and the next two flags, together with IsLoading, gate InteractionReady in
    /// InvokeInteractionReadyOnce.
    /// </summary>
    private bool _isInteractionReadyCalled;
    private bool _initialContentIsRendered;
    private bool _assistantIsOpen;

    internal AssistantPopup(
      IDispatcher dispatcher,
      ISDUIApplication sduiApplication,
      IAssistantFeedWindowViewModel assistantWindowViewModel,
      ISDUINativeControlFactory nativeControlFactory,
      IInitialCardDecider cardDecider)
    {
      _dispatcher = dispatcher;
      _assistantWindowViewModel = assistantWindowViewModel;
      _nativeControlFactory = nativeControlFactory;
      _cardDecider = cardDecider;
      _feedStack = sduiApplication.Feeds;
      _sduiEvents = sduiApplication.Events;
      _currentFeed = _feedStack.CurrentFeed;
      // Drops the position from each movement so consumers see only which card is selected.
      SelectedCard = _cardMovement
        .Select(maybeValue => maybeValue.Map(Tuples.First))
        .AsDisposableProperty();

      // Substitutes a fresh empty SourceList when no feed is current, so subscribers always
      // receive a list rather than None.
      CurrentSuggestionCards = _currentFeedCards
        .Select(maybeCards => maybeCards.IfNone(() => new SourceList<SuggestionFeedCard>()))
        .AsDisposableProperty();

      _subs.Add(
        SubscribeToCardNavigationEvents(sduiApplication.Events),
        SubscribeToFeedNavigationEvents(sduiApplication.Events, _feedStack),
        SubscribeToAssistantFooterChange(_cardMovement, _feedStack),
        SubscribeToCurrentCardMovement(_cardMovement),
        SubscribeToFeedsChange(_feedStack),
        SubscribeToSettingsOpenEvent(sduiApplication.Events));
    }

    public event Event InteractionReady;

    /// <summary>
    /// Handlers are attached to both the SDUI events and the native control factory, so either
    /// source can raise the close request.
    /// </summary>
    public event Event CloseRequested
    {
      add
      {
        _sduiEvents.CloseRequested += value;
        _nativeControlFactory.CloseRequested += value;
      }
      remove
      {
        _sduiEvents.CloseRequested -= value;
        _nativeControlFactory.CloseRequested -= value;
      }
    }

    public IObservableProperty<Option<AssistantFeedCard>> SelectedCard { get; }

    public IObservableProperty<IObservableList<SuggestionFeedCard>> CurrentSuggestionCards { get; }

    public void Show(Option<SDUIComponentId> initialCardId, Option<SDUIFeedId> initialFeedId)
    {
      _assistantWindowViewModel.ShowAssistantPopup(AssistantPopupType.Default);
      _assistantWindowViewModel.AssistantContent = _currentFeedViewModel;
      // The header is created on the first Show and reused on later ones.
      _currentFeedViewModel.HeaderContent = _currentFeedViewModel.HeaderContent ?? _nativeControlFactory.GetAssistantHeader();

      // With a feed id, the feed change flows through the feed subscription, which selects the
      // card. Without one, the initial card is tried on the feed that is already current.
      initialFeedId.Match(
        feedId => _feedStack.ChangeFeed(feedId, initialCardId),
        () => ShowInitialCardIfAny(initialCardId));
    }

    public void SelectCard(SDUIComponentId newCardId)
    {
      // If the current feed is the onboarding feed, leave it first. _currentFeed.Value is read
      // again afterwards, so the card is set on whichever feed is current by then.
      if (_currentFeed.Value.Map(feed => feed.Name.Map(name => name.IsKnown(ComponentKnownName.Onboarding)).IfNone(false))
            .IfNone(false))
      {
        _feedStack.ReturnToPreviousFeed(None, None);
      }
      _currentFeed.Value.Iter(feed =>
      {
        feed.SetCurrentCard(newCardId);
      });
    }

    public void Hide()
    {
      _sduiEvents.OnAssistantClosed();
      // A still-open options popup is force-closed so it does not outlive the assistant.
      _optionsPopup.Iter(popup => popup.OptionsViewModel.ForceCloseCommand.Execute(null));
      _assistantWindowViewModel.HideAssistantPopup();
    }

    /// <summary>
    /// Call it each time when popup content is visible (after first time when ui is loaded & rendered) 
    /// </summary>
    public void OnAssistantOpened()
    {
      _assistantIsOpen = true;
      InvokeInteractionReadyOnce();
    }

    public void Dispose()
    {
      _subs.Dispose();
      _feedStack.Dispose();
      _cardMovement.Dispose();
      _currentFeedCards.Dispose();
      SelectedCard.Dispose();
      CurrentSuggestionCards.Dispose();
    }

    internal bool ClosePopupMenu()
    {
      // Returns true after closing an open options popup; otherwise the result of the SDUI
      // popup-close request decides.
      var maybeOpenOption = _optionsPopup.Where(popup => popup.OptionsViewModel.IsOpen);

      return maybeOpenOption.Match(popup =>
      {
        popup.OptionsViewModel.IsOpen = false;

        return true;
      }, () => _sduiEvents.OnPopupCloseRequested());
    }

    internal void ExecuteButtonAction(KnownButtonName buttonName)
    {
      _sduiEvents.ExecuteButtonAction(buttonName);
    }

    private void InvokeInteractionReadyOnce()
    {
      // All four conditions must hold at once, and the flag is set before invoking so the event
      // fires at most once.
      if (!_isInteractionReadyCalled && !_currentFeedViewModel.IsLoading && _initialContentIsRendered && _assistantIsOpen)
      {
        _isInteractionReadyCalled = true;

        InteractionReady?.Invoke();
      }
    }

    /// <summary>
    /// Pairs the latest shown card with the latest feed. SelectMany calls UpdateCard only when both
    /// are Some; UpdateCard returns Unit so it can serve as the result selector.
    /// </summary>
    private IDisposable SubscribeToAssistantFooterChange(IObservable<Option<(AssistantFeedCard card, AlertRelativePosition position)>> currentCard, SDUIFeedStack feedStack) =>
      currentCard
        .Select(maybeCardAndMovement => maybeCardAndMovement.Map(Tuples.First))
        .CombineLatest(feedStack.CurrentFeed)
        .ObserveOn(_dispatcher)
        .SubX(pair =>
        {
          pair.Item1.SelectMany(card => pair.Item2, (card, feed) => UpdateCard(card, feed));
        });

    private AssistantFeedCard GetNoSuggestionsCard()
    {
      // Lazy, so the panel is only built when a transition asks for its content.
      return new EmptyFeedCard(new Lazy<FrameworkElement>(_nativeControlFactory.GetNoSuggestionsPanel));
    }

    private void ShowInitialCardIfAny(Option<SDUIComponentId> initialCardId)
    {
      _initialCardId = initialCardId;
      // Clears the pending id when a feed is current and SetCurrentCard returns Some for the given
      // id. In any other case, including no id, the card decider's pick or the empty card is
      // shown. GetValueAsOption treats a disposed property as None.
      GetValueAsOption(_currentFeed)
        .Bind(feed => initialCardId.Bind(feed.SetCurrentCard))
        .Match(_ => _initialCardId = None,
          () => ShowFirstOrFallbackCard(GetValueAsOption(_currentFeedCards)));
    }

    private IDisposable SubscribeToCardNavigationEvents(ISDUIEvents sduiEvents)
    {
      sduiEvents.FocusAssistantCardRequested += FocusAssistantCardEventHandler;
      sduiEvents.NextCardRequested += MoveToNextCard;
      sduiEvents.PrevCardRequested += MoveToPreviousCard;

      return Disposable.Create(() =>
      {
        sduiEvents.NextCardRequested -= MoveToNextCard;
        sduiEvents.PrevCardRequested -= MoveToPreviousCard;
        sduiEvents.FocusAssistantCardRequested -= FocusAssistantCardEventHandler;
      });

      // Named local functions keep one delegate instance each, so the same handlers can be removed
      // in the disposable above.
      void FocusAssistantCardEventHandler(SDUIComponentId cardId)
      {
        _currentFeed.Value.Iter(feed => feed.SetCurrentCard(cardId));
      }

      void MoveToNextCard()
      {
        _currentFeed.Value.Iter(feed => feed.MoveToNextCard());
      }

      void MoveToPreviousCard()
      {
        _currentFeed.Value.Iter(feed => feed.MoveToPreviousCard());
      }
    }

    private IDisposable SubscribeToSettingsOpenEvent(ISDUIEvents sduiEvents)
    {
      sduiEvents.OpenSettingsRequested += OpenSettings;

      return Disposable.Create(() =>
      {
        sduiEvents.OpenSettingsRequested -= OpenSettings;
      });

      void OpenSettings(UIElement uiElement)
      {
        // The as cast gives null for any other popup type, and LanguageExt's implicit conversion
        // turns that null into None.
        _optionsPopup = _nativeControlFactory.GetAssistantOptionsPopup(uiElement) as OptionsPopup;
      }
    }

    private IDisposable SubscribeToFeedsChange(SDUIFeedStack feedStack)
    {
      // Hold the most recent per-feed subscriptions so the final disposable below can release
      // whatever is live at teardown.
      var latestCardsDisposable = Disposable.Empty;
      var latestHeaderDisposable = Disposable.Empty;

      var feedSubscription = feedStack.CurrentFeed
        .Do(currentFeed =>
        {
          // Releases the previous feed's header subscription before switching to the new feed.
          latestHeaderDisposable.Dispose();
          // Each feed change, including a change to no feed, ends loading, which allows
          // InteractionReady to proceed.
          _currentFeedViewModel.IsLoading = false;

          currentFeed.Match(feed =>
          {
            latestHeaderDisposable = feed.Header
              .ObserveOn(_dispatcher)
              .SubX(header => UpdateFeedHeader(feed.Id, header.Value.Content));
            InvokeInteractionReadyOnce();
          }, () =>
          {
            UpdateFeedHeader(None, null);
            latestHeaderDisposable = Disposable.Empty;
          });
        }).Select(maybeCurrentFeed => maybeCurrentFeed.Match(feed =>
        {
          // Each feed card is wrapped with lazy content and footer flags. Content that is not
          // SDUIContent becomes null.
          var currentCards = feed.Cards
            .Connect()
            .Transform(feedCard => new SuggestionFeedCard(feedCard.Origin.Id.Value, new Lazy<FrameworkElement>(() =>
              (feedCard.CardContent.Value.Content as SDUIContent)?.Content),
              new Lazy<Boolean>(() => feedCard.CardContent.Value.HasFooter), feedCard.Origin)).AsObservableList();
          // A feed with no selected card gets its first card selected; an empty feed stays
          // unselected.
          if (feed.CurrentCard.Value.IsNone)
          {
            feed.Cards.Items.HeadOrNone().Iter(card =>
              feed.SetCurrentCard(card.Origin.Id));
          }
          _currentFeedCards.Set(Some(currentCards));
          var currentCardsChangesSub = SubscribeToCardsChanges(currentCards);
          var currentCardSub = SubscribeToCurrentCard(feed.CurrentCard);

          // Per-feed resources. Scan below disposes the previous feed's bundle when the next one
          // arrives: with feed A, then feed B, A's bundle is disposed as B's is stored.
          return Disposable.Create(() =>
          {
            currentCardSub.Dispose();
            currentCards.Dispose();
            currentCardsChangesSub.Dispose();
          });
        }, () =>
        {
          _currentFeedCards.Set(None);

          return Disposable.Empty;
        })).Scan(Disposable.Empty, (prevSubs, nextSubs) =>
        {
          prevSubs.Dispose();
          latestCardsDisposable = nextSubs;

          return nextSubs;
        }).SubX();

      return new DisposeBag().Add(
        feedSubscription,
        Disposable.Create(() =>
        {
          latestCardsDisposable.Dispose();
          latestHeaderDisposable.Dispose();
        }));
    }

    /// <summary>
    /// Returns None instead of throwing when the property has already been disposed.
    /// </summary>
    private static Option<T> GetValueAsOption<T>(IObservableProperty<Option<T>> property)
    {
      try
      {
        return property.Value;
      }
      catch (ObjectDisposedException)
      {
        return None;
      }
    }

    private IDisposable SubscribeToCurrentCard(IObservable<Option<SDUIFeedCard>> feedCurrentCard)
    {
      // For Some, the matching wrapped card is looked up by id; if it is not found yet, nothing
      // happens until a later emission. For None, the empty card slides in only if a real card was
      // showing, and the index is reset.
      return feedCurrentCard.SubX(maybeCard => maybeCard.Match(card =>
          _currentFeedCards.Value.Iter(cards =>
            cards.Items.Find(assistantCard => assistantCard.Id == card.Origin.Id.Value).Iter(assistantCard =>
            {
              //Update card if needed (case with loading cards, loading card may be not found and after loading new card can be found)
              UpdateCard(cards, assistantCard);
            })),
        () =>
        {
          //if some cards data exists is showing, empty card will be shown as next card
          if (_lastCardIndex != -1)
          {
            _lastCardIndex = -1;
            _cardMovement.Set((GetNoSuggestionsCard(), AlertRelativePosition.Next));
          }
        }));
    }

    private IDisposable SubscribeToCardsChanges(IObservableList<SuggestionFeedCard> currentCards)
    {
      return currentCards.Connect()
        .SubX(changes =>
        {
          //IF showed card is “No suggestion” now prev card is empty and we have new cards check first suggestion
          _cardMovement.Value.Where(movement =>
          {
            // Only the placeholder card matters for this check. Once real cards exist, the initial
            // selection is retried.
            return movement.Item1 is EmptyFeedCard;
          }).Iter(card =>
          {
            if (_currentFeedCards.Value.Map(cards => cards.Count > 0).IfNone(false))
            {
              ShowInitialCardIfAny(_initialCardId);
            }
          });

          //IF showed card was updated set current card to update current card data
          _cardMovement.Value.Map(movement => movement.Item1).OfType<SuggestionFeedCard>().Where(card =>
            changes.Any(change =>
            {
              // Remove, RemoveRange and Clear fall through to false; only additions, replacements,
              // refreshes and moves that involve the shown card's id count.
              return change.Reason switch
              {
                ListChangeReason.Add or ListChangeReason.Replace or ListChangeReason.Refresh or ListChangeReason.Moved =>
                  change.Item.Current.Id == card.Id,
                ListChangeReason.AddRange => change.Range.Any(item => item.Id == card.Id),
                _ => false
              };
            })).Iter(currentCard =>
          {
            // The fresh instance is fetched by id and shown with Current, which fades rather than
            // slides.
            currentCards.Items.Find(card => card.Id == currentCard.Id).Iter(updatedCard =>
            {
              _cardMovement.Set((updatedCard, AlertRelativePosition.Current));
            });
          });
        });
    }

    private IDisposable SubscribeToCurrentCardMovement(IObservable<Option<(AssistantFeedCard card, AlertRelativePosition position)>> cardMovementChanges)
    {
      // Choose(identity) skips None values, so clearing the movement never triggers a transition.
      return cardMovementChanges.Choose(identity).ObserveOn(_dispatcher)
        .SubX(cardMovement => TransitionCurrentCard(cardMovement.card, cardMovement.position));
    }


    private void ShowFirstOrFallbackCard(Option<IObservableList<SuggestionFeedCard>> maybeCards)
    {
      // The decider chooses from a snapshot of the items. The choice is applied through
      // SetCurrentCard, so the current-card subscription produces the movement. With no cards or
      // no choice, the empty card is shown.
      maybeCards.Bind(cards => _cardDecider.GetInitialCard(cards.Items.ToSeq())).Match(
        card => _currentFeed.Value.Iter(feed => feed.SetCurrentCard(new SDUIComponentId(card.Id))),
        () =>
        {
          _cardMovement.Set((GetNoSuggestionsCard(), AlertRelativePosition.Next));
        });
    }

    private IDisposable SubscribeToFeedNavigationEvents(ISDUIEvents sduiEvents, SDUIFeedStack feedStack)
    {
      sduiEvents.PushAssistantFeedRequested += PushAssistantFeed;
      sduiEvents.PopAssistantFeedRequested += PopAssistantFeed;

      return Disposable.Create(() =>
      {
        sduiEvents.PushAssistantFeedRequested -= PushAssistantFeed;
        sduiEvents.PopAssistantFeedRequested -= PopAssistantFeed;
      });

      void PushAssistantFeed(SDUIFeedId feedId, Option<SDUIComponentId> cardId)
      {
        feedStack.ChangeFeed(feedId, cardId);
      }

      void PopAssistantFeed(Option<SDUIFeedId> fallbackFeedId, Option<SDUIComponentId> fallbackCardId)
      {
        feedStack.ReturnToPreviousFeed(fallbackFeedId, fallbackCardId);
      }
    }

    /// <summary>
    /// The content factory runs when the view model renders the transition. It marks the initial
    /// content as rendered, reports SDUI cards as mounted, and re-checks InteractionReady. Current
    /// fades in and other positions slide; Next slides left to right, and all other positions use
    /// right to left.
    /// </summary>
    private void TransitionCurrentCard(AssistantFeedCard card, AlertRelativePosition relativePosition) =>
      _currentFeedViewModel.CardTransition = new TransitionArgs(
        () =>
        {
          var content = card.Content.Value;
          _initialContentIsRendered = true;

          if (card is SuggestionFeedCard {Context: SDUIComponentCard cardContext})
          {
            _sduiEvents.OnCardMounted(cardContext.Id);
          }

          InvokeInteractionReadyOnce();

          return content;
        },
        () => { },
        relativePosition != AlertRelativePosition.Current ? AnimationType.Slide : AnimationType.FadeIn,
        relativePosition == AlertRelativePosition.Next ? SlideDirection.LeftToRight : SlideDirection.RightToLeft);

    private Unit UpdateCard(AssistantFeedCard card, SDUIFeed feed)
    {
      // Cards that carry their own footer hide the assistant footer. Other cards get the native
      // footer, created once and kept while non-null. The frame is gray exactly when a footer is
      // shown.
      if (card is SuggestionFeedCard {HasFooter: { Value: true }})
      {
        _currentFeedViewModel.FooterContent = null;
      }
      else if (_currentFeedViewModel.FooterContent.IsNull())
      {
        _currentFeedViewModel.FooterContent = _nativeControlFactory.GetAssistantFooter().IfNoneUnsafe(() => null);
      }

      _currentFeedViewModel.IsGrayAssistantFrame = !_currentFeedViewModel.FooterContent.IsNull();
      return Unit.Default;
    }

    private void UpdateCard(IObservableList<SuggestionFeedCard> cards, SuggestionFeedCard assistantCard)
    {
      // IndexOf yields -1 when the card is not in the list.
      int index = cards.Items.IndexOf(assistantCard);

      // FOR UPDATED CARD
      if (_cardMovement.Value.Map(cardMovement => cardMovement.card is SuggestionFeedCard card && card.Id == assistantCard.Id).IfNone(false))
      {
        _cardMovement.Set((assistantCard, AlertRelativePosition.Current));
      }
      // FOR NEXT CARD
      else if (index >= _lastCardIndex)
      {
        _cardMovement.Set((assistantCard, AlertRelativePosition.Next));
      }
      // FOR PREV CARD
      else
      {
        _cardMovement.Set((assistantCard, AlertRelativePosition.Previous));
      }
      
      _lastCardIndex = index;
    }
  }
}
