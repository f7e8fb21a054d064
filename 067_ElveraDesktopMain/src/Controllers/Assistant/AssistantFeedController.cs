/*
 * Runs one assistant popup session: OnStart shows the popup, registers the close hotkey, hooks
 * view-model events and card subscriptions, and records metrics, and OnStop tears these down and
 * may reset the editor underlines. While the session runs, each change of the selected card moves
 * the editor highlight and can move the cursor to the matching alert. Each change of the card list
 * filters which highlights stay visible. An empty selection schedules a delayed forced close, and
 * a later suggestion selection or OnStop cancels it. Accept and dismiss hotkeys exist only while
 * the window has keyboard focus in navigation mode and a feature flag allows them.
 */
using System;
using System.Linq;
using System.Windows.Threading;
using DynamicData;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Parallel;
using Elvera.Common.Parallel.Tasks;
using Elvera.Common.Reactive.Wrappers;
using Elvera.Desktop.Features;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Main.Alerts;
using Elvera.Desktop.Main.Controllers.LongFormAssistant;
using Elvera.Desktop.Main.Domain;
using Elvera.Desktop.Main.Highlights;
using Elvera.Desktop.Main.UserInterface.Assistant.ViewModels;
using Elvera.Desktop.Main.UserInterface.AssistantPopup;
using Elvera.Desktop.Main.UserInterface.FloatingButton;
using Elvera.Domain.Models.SDUI;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking;
using Elvera.Env.Keyboard;
using Elvera.SDUI.Core;
using Elvera.UI.Classic.Assistant;
using Elvera.UI.Classic.Common.Utils;
using Elvera.UI.SDUI;
using Elvera.UI.SDUI.Feed;
using Elvera.UI.SDUI.Native;
using LanguageExt;
using Elvera.Common.Batteries;
using Elvera.Common.Reactive;
using Elvera.Desktop.Core.Onboarding;
using Elvera.Utils.Disposable;
using Elvera.Utils.Dispatching;
using static LanguageExt.Prelude;
using Unit=LanguageExt.Unit;
using static Elvera.Common.Reactive.ReactiveUtils;
using Elvera.Services.CoreApi.CheckingService.Models;

namespace Elvera.Desktop.Main.Controllers.Assistant
{
    public class AssistantFeedController : IAssistantFeedController
    {
        /// <summary>
        /// Delay passed to the scheduled close when no suggestion card is selected.
        /// </summary>
        private const int _closeAssistantDelay = 3000;

        private readonly AssistantPopup _assistantPopup;
        private readonly IDispatcher _dispatcher;

        private readonly IAssistantWindowViewModel _assistantWindowViewModel;
        private readonly IHighlights _highlights;
        private readonly IWebOnboardingOperations _webOnboardingOperations;
        private readonly IAlerts _alerts;
        /// <summary>
        /// One scheduler is shared by the empty-feed close, so scheduling and cancelling always act
        /// on the same pending close.
        /// </summary>
        private readonly DelayedExecution _delayedCloseAssistant;
        /// <summary>
        /// Fed by the checking context's text changes. It is started in OnStart and stopped in
        /// OnStop, and it gates whether selection changes may move the cursor.
        /// </summary>
        private readonly TypingTracker _typingTracker;
        private readonly IBusinessMetricTracker _businessMetricTracker;
        private readonly AlertCounts _alertsCount;
        /// <summary>
        /// Holds the card subscriptions and the event unhooks created in OnStart, so disposing it
        /// in OnStop releases all of them at once.
        /// </summary>
        private readonly DisposeBag _subs = new DisposeBag();
        /// <summary>
        /// Holds the accept and dismiss hotkey registrations so they can be cleared together.
        /// </summary>
        private readonly CompositeDisposableX _suggestionHotkeySubscriptions = new CompositeDisposableX();
        private readonly IHotkeyController _hotkeyController;
        private readonly KeyboardKey _closePopupHotkey;
        private readonly KeyboardKey _acceptSuggestionHotkey;
        private readonly KeyboardKey _dismissSuggestionHotkey;
        private readonly IFeatureAvailabilityProvider _featureAvailabilityProvider;
        private bool _allowKeyboardNavigationHotkeys;
        /// <summary>
        /// Guards against registering the accept and dismiss hotkeys twice and against clearing
        /// them when none exist.
        /// </summary>
        private bool _keyboardNavigationHotkeysEnabled;

        /// <summary>
        /// Set by OnSuggestionClicked and consumed by the next selection notification, which resets
        /// it to None. It keeps a click-driven selection from also moving the cursor.
        /// </summary>
        private Option<SDUIComponentId> _prevCardId = None;
        private Option<CapiSessionUuid> _sessionId;
        private AssistantShowSource _assistantShowSource;
        private Option<string> _pluginInstanceId;
        /// <summary>
        /// Stays null until OnStart runs, which is why OnStop disposes it with a null check.
        /// </summary>
        private IDisposable _closePopupHotkeySubscription;

        internal AssistantFeedController(
            IDispatcher dispatcher,
            ISDUIApplication sduiApplication,
            IAssistantWindowViewModel assistantWindowViewModel,
            IActiveCheckingContext checkingContext,
            IHighlights highlights,
            IWebOnboardingOperations webOnboardingOperations,
            IInitialCardDecider initialCardDecider,
            ISDUINativeControlFactory nativeControlFactory,
            IBusinessMetricTracker businessMetricTracker,
            ITaskRunner taskRunner,
            IAlerts alerts,
            AlertCounts alertsCount,
            IHotkeyController hotkeyController,
            KeyboardKey closePopupHotkey,
            KeyboardKey acceptSuggestionHotkey,
            KeyboardKey dismissSuggestionHotkey,
            IFeatureAvailabilityProvider featureAvailabilityProvider)
        {
            _dispatcher = dispatcher;
            _assistantWindowViewModel = assistantWindowViewModel;
            _highlights = highlights;
            _webOnboardingOperations = webOnboardingOperations;
            _businessMetricTracker = businessMetricTracker;
            _alerts = alerts;
            _hotkeyController = hotkeyController;
            _closePopupHotkey = closePopupHotkey;
            _acceptSuggestionHotkey = acceptSuggestionHotkey;
            _dismissSuggestionHotkey = dismissSuggestionHotkey;
            _featureAvailabilityProvider = featureAvailabilityProvider;

            _delayedCloseAssistant = new DelayedExecution(taskRunner);
            _typingTracker = new TypingTracker(checkingContext.TextChanges, taskRunner);
            // The popup is created and owned here, and OnStop hides and disposes it.
            _assistantPopup = new AssistantPopup(dispatcher, sduiApplication, assistantWindowViewModel, nativeControlFactory, initialCardDecider);

            _alertsCount = alertsCount;
        }

        /// <summary>
        /// Each handler is attached to both the popup's own close request and the private forced
        /// close, so subscribers react to either one without telling them apart.
        /// </summary>
        public event Event CloseRequested
        {
            add
            {
                _assistantPopup.CloseRequested += value;
                ForceCloseRequested += value;
            }
            remove
            {
                _assistantPopup.CloseRequested -= value;
                ForceCloseRequested -= value;
            }
        }

        /// <summary>
        /// Raised when the delayed empty-feed close fires, and by the close hotkey when no popup
        /// menu was open to close.
        /// </summary>
        private event Event ForceCloseRequested;

        public void OnStart(
            AssistantShowSource assistantShowSource,
            Option<SDUIComponentId> initialCardId,
            Option<CapiSessionUuid> sessionId,
            Option<SDUIFeedId> initialFeedId,
            Option<string> pluginInstanceId)
        {
            _sessionId = sessionId;
            _assistantShowSource = assistantShowSource;
            _pluginInstanceId = pluginInstanceId;
            _businessMetricTracker.ShortFormStart(isAssistantShown: true);
            _closePopupHotkeySubscription = _hotkeyController.AddHotkey(_closePopupHotkey, OnClosePopupRequested);
            // PropertyChanged reports only later changes, so the next line evaluates the current
            // focus and navigation state once up front.
            _assistantWindowViewModel.PropertyChanged += InvalidateKeyboardHotkeyAvailability;
            UpdateKeyboardHotkeyAvailability();
            _assistantWindowViewModel.AssistantOpened += _assistantPopup.OnAssistantOpened;
            _assistantPopup.InteractionReady += TrackAssistantReady;

            // The InteractionReady and AssistantOpened unhooks are bundled into _subs, so OnStop
            // removes them when it disposes it. PropertyChanged is removed separately in OnStop.
            _subs.Add(
                SubscribeToSelectedCardChange(_assistantPopup.SelectedCard),
                SubscribeToCurrentCardsChange(_assistantPopup.CurrentSuggestionCards),
                Disposable.Create(() => _assistantPopup.InteractionReady -= TrackAssistantReady),
                Disposable.Create(() => _assistantWindowViewModel.AssistantOpened -= _assistantPopup.OnAssistantOpened));

            // The subscriptions exist before Show, so card changes made while the popup is showing
            // are observed.
            _assistantPopup.Show(initialCardId, initialFeedId);
            TrackShowAssistantPopup();

            if (assistantShowSource == AssistantShowSource.GButton)
            {
                TrackGButtonOpenAssistantClick(sessionId, pluginInstanceId);
            }

            _typingTracker.Start();
            _highlights.ShowMutedSuggestionUnderlines();
            _webOnboardingOperations.UserInterfaceEvent(UIEventType.AssistantPopupDisplay);
        }

        /// <summary>
        /// The pending empty-feed close is cancelled before the popup goes away, so
        /// ForceCloseRequested cannot fire after the session ends.
        /// </summary>
        public void OnStop()
        {
            _typingTracker.Stop();
            _delayedCloseAssistant.CancelScheduled();
            _assistantPopup.Hide();
            _assistantPopup.Dispose();
            _subs.Dispose();
            _closePopupHotkeySubscription?.Dispose();
            _assistantWindowViewModel.PropertyChanged -= InvalidateKeyboardHotkeyAvailability;
            RemoveKeyboardNavigationHotkeys();

            // Underlines, the filter and the highlighted suggestion are reset only when no
            // highlights remain. Otherwise they are left as the session left them.
            if (_highlights.AreEmpty)
            {
                _highlights.HideMutedSuggestionUnderlines();
                _highlights.FilterHighlights(None);
                _highlights.HighlightSuggestion(None);
                _highlights.HideOnlyHiddenSuggestionUnderlines();
            }

            _businessMetricTracker.ShortFormEnd();
        }

        /// <summary>
        /// The clicked id is recorded even when navigation is skipped. In that case the next
        /// selection emission simply clears it.
        /// </summary>
        public void OnSuggestionClicked(SDUIComponentId newCardId)
        {
            _prevCardId = newCardId;
            var currentCard = GetComponentCard(_assistantPopup.SelectedCard.Value);
            var cardType = currentCard.Bind(c => c.GetCardName());

            // If nothing is selected or the card has no name, the result is false and the clicked
            // card is selected. Only an expanded undoable callout blocks the switch.
            var shouldIgnoreNavigation = cardType.Map(cn => cn.IsKnown(ComponentKnownName.v2_ExpandedUndoableSuggestionCallout)).IfNone(false);
            if (!shouldIgnoreNavigation)
            {
                _assistantPopup.SelectCard(newCardId);
            }
        }
        /// <summary>
        /// The result is Some only for a SuggestionFeedCard whose Context is an SDUIComponentCard.
        /// Any other feed card, or any other context, yields None.
        /// </summary>
        private static Option<SDUIComponentCard> GetComponentCard(Option<AssistantFeedCard> currentCard)
        {
            var maybeSuggestionCard = currentCard.OfType<SuggestionFeedCard>().ToOption();

            return maybeSuggestionCard.Bind(card =>
            {
                if (!(card.Context is SDUIComponentCard cardContext))
                    return None;

                return Some(cardContext);
            });
        }

        /// <summary>
        /// The metric call takes nullable strings, so a missing session or plugin instance is
        /// passed as null.
        /// </summary>
        private void TrackGButtonOpenAssistantClick(Option<CapiSessionUuid> sessionId, Option<string> pluginInstanceId)
        {
            _businessMetricTracker.GButtonOpenAssistantClicked(
                _alertsCount.Total,
                UiTypeExtended.None,
                _alertsCount.Engagement,
                _alertsCount.StyleGuide,
                _alertsCount.Clarity,
                _alertsCount.Delivery,
                _alertsCount.Correctness,
                _assistantWindowViewModel.IsEmotionButtonVisible,
                sessionId.Map(x => x.Value).IfNoneUnsafe((string)null),
                pluginInstanceId.IfNoneUnsafe((string)null));
        }

        private void InvalidateKeyboardHotkeyAvailability(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only these two properties decide whether the navigation hotkeys are eligible. All
            // other property changes are ignored.
            if (e.PropertyName == nameof(IAssistantWindowViewModel.HasKeyboardFocus) ||
                e.PropertyName == nameof(IAssistantWindowViewModel.IsInKeyboardNavigationMode))
            {
                UpdateKeyboardHotkeyAvailability();
            }
        }

        private void UpdateKeyboardHotkeyAvailability()
        {
            // Both conditions must hold. For example, focus true with navigation mode false gives
            // false, and the hotkeys are removed.
            _allowKeyboardNavigationHotkeys =
                _assistantWindowViewModel.HasKeyboardFocus && _assistantWindowViewModel.IsInKeyboardNavigationMode;
            UpdateKeyboardNavigationHotkeys(_allowKeyboardNavigationHotkeys);
        }

        private void UpdateKeyboardNavigationHotkeys(bool canExecute)
        {
            if (canExecute)
            {
                AddKeyboardNavigationHotkeys();
            }
            else
            {
                RemoveKeyboardNavigationHotkeys();
            }
        }

        private void AddKeyboardNavigationHotkeys()
        {
            // When the feature is off, nothing is ever added, so the matching remove stays a no-op
            // through its own guard.
            if (_keyboardNavigationHotkeysEnabled || !_featureAvailabilityProvider.IsExtraAccessibilityKeyboardShortcutsEnabled)
            {
                return;
            }

            _suggestionHotkeySubscriptions.Add(_hotkeyController.AddHotkey(_acceptSuggestionHotkey, OnAcceptSuggestionRequested));
            _suggestionHotkeySubscriptions.Add(_hotkeyController.AddHotkey(_dismissSuggestionHotkey, OnDismissSuggestionRequested));
            _keyboardNavigationHotkeysEnabled = true;
        }

        private void RemoveKeyboardNavigationHotkeys()
        {
            if (!_keyboardNavigationHotkeysEnabled)
            {
                return;
            }

            // Clears both registrations together, and resetting the flag lets a later focus change
            // add them again.
            _suggestionHotkeySubscriptions.Clear();
            _keyboardNavigationHotkeysEnabled = false;
        }

        private void OnAcceptSuggestionRequested()
        {
            ScheduleExecuteButtonAction(KnownButtonName.PrimaryCtaAction);
        }

        private void OnDismissSuggestionRequested()
        {
            ScheduleExecuteButtonAction(KnownButtonName.SecondaryCtaAction);
        }

        /// <summary>
        /// Hotkey callbacks do not run the popup's button action inline. They queue it on the
        /// dispatcher.
        /// </summary>
        private void ScheduleExecuteButtonAction(KnownButtonName buttonName)
        {
            _dispatcher.InvokeAsync(() => _assistantPopup.ExecuteButtonAction(buttonName));
        }

        private IDisposable SubscribeToSelectedCardChange(IObservable<Option<AssistantFeedCard>> selectedCard)
        {
            return selectedCard.SubscribeX(
                currentCard =>
                {
                    // The component card is computed once and reused below for the highlight and
                    // for the cursor decision.
                    var suggestionCard = GetComponentCard(currentCard);

                    currentCard
                        .OfType<SuggestionFeedCard>()
                        .ToOption()
                        .Match(
                            card =>
                            {
                                var cardType = suggestionCard.Bind(c => c.GetCardName());
                                // A static message callout leaves the hidden underlines alone. Any
                                // other suggestion card hides them, and an expanded undoable
                                // callout also reports a mini-card display.
                                if (!cardType.Match(cn => cn.IsKnown(ComponentKnownName.v2_StaticMessageCallout), false))
                                {
                                    if (cardType.Match(cn => cn.IsKnown(ComponentKnownName.v2_ExpandedUndoableSuggestionCallout), false))
                                    {
                                        _webOnboardingOperations.UserInterfaceEvent(UIEventType.AssistantMiniSuggestionCardDisplay);
                                    }

                                    _highlights.HideOnlyHiddenSuggestionUnderlines();
                                }

                                // Any selected suggestion card cancels a close that was scheduled
                                // by an earlier empty selection.
                                _delayedCloseAssistant.CancelScheduled();
                            },
                            () =>
                            {
                                // Reached when nothing is selected or the selection is not a
                                // suggestion card. The forced close is scheduled without awaiting
                                // it, and a later suggestion selection can still cancel it.
                                TaskUtils.DontAwait(_delayedCloseAssistant.ScheduleExecution(HideAssistantWithEmptyFeed, _closeAssistantDelay), "task execution");
                                _highlights.HideOnlyHiddenSuggestionUnderlines();
                            });

                    // A None component card is passed through as None. The returned alert, if any,
                    // is the one the cursor may move to.
                    var maybeHighlightingAlert = _highlights.HighlightSuggestion(suggestionCard);

                    // The cursor moves unless this emission is the card that was just clicked. For
                    // example, clicking card A sets _prevCardId to A, the emission for A compares
                    // equal, and the cursor stays. A selection change from elsewhere finds
                    // _prevCardId None, so the cursor moves.
                    if (_prevCardId.IsNone || _prevCardId.Map(x => x.Value) != suggestionCard.Map(x => x.Id.Value))
                    {
                        maybeHighlightingAlert.Iter(SetCursorToAlert);
                    }

                    // Reset here so the click suppression covers exactly one emission.
                    _prevCardId = None;
                });
        }

        private IDisposable SubscribeToCurrentCardsChange(IObservableProperty<IObservableList<SuggestionFeedCard>> currentCards)
        {
            // Switch follows whichever list the property currently holds and drops the previous
            // list's change stream when the list is replaced.
            return currentCards
                .SelectX(cards => cards.Connect())
                .Switch()
                .SubscribeX(_ =>
                {
                    // Each change, whatever it was, rebuilds the filter from the full current item
                    // set. Cards whose context is not an SDUIComponentCard are skipped.
                    _highlights.FilterHighlights(
                        currentCards.Value.Items
                            .Choose(card => Optional(card.Context as SDUIComponentCard))
                            .ToSeq());
                });
        }

        private void HideAssistantWithEmptyFeed()
        {
            ForceCloseRequested?.Invoke();
        }

        private void SetCursorToAlert(RenderableAlert alert)
        {
            // While the user is typing, the current alert is left unchanged so the cursor is not
            // pulled away.
            if (_typingTracker.IsUserTyping == false)
            {
                _alerts.SetCurrentAlert(alert);
            }
        }

        private void TrackShowAssistantPopup()
        {
            _businessMetricTracker.AssistantShow(
                _alertsCount.Total,
                _assistantShowSource,
                UiTypeExtended.None,
                _sessionId.Map(x => x.Value),
                _alertsCount.Engagement,
                _alertsCount.StyleGuide,
                _alertsCount.Clarity,
                _alertsCount.Delivery,
                _alertsCount.Correctness,
                true,
                false,
                _pluginInstanceId);
        }

        private void TrackAssistantReady()
        {
            // The ready metric is queued at background priority on the dispatcher rather than sent
            // from the InteractionReady handler itself.
            _dispatcher.InvokeAsyncBackground(() =>
            {
                _businessMetricTracker.AssistantReady(
                    _alertsCount.Total,
                    _assistantShowSource,
                     _alertsCount.Engagement,
                     true,
                    UiTypeExtended.None,
                    _sessionId.Map(x => x.Value),
                     _alertsCount.StyleGuide,
                     _alertsCount.Clarity,
                     _alertsCount.Delivery,
                     _alertsCount.Correctness,
                    AssistantFeature.ManualInvocation,
                    true);
            }, DispatcherPriority.Background);
        }

        private void OnClosePopupRequested()
        {
            _dispatcher.InvokeAsync(() =>
            {
                // When ClosePopupMenu returns true, this key press only closes the open popup
                // menu. Only when it returns false is the hidden metric recorded and a forced
                // close raised.
                if (!_assistantPopup.ClosePopupMenu())
                {
                    _businessMetricTracker.AssistantHidden(Source.Hotkey, UiTypeExtended.None);
                    ForceCloseRequested?.Invoke();
                }
            });
        }
    }
}
