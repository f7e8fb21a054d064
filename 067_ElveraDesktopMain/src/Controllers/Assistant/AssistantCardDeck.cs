/*
 * Tracks which assistant card is showing for one kind of alert list (regular suggestions or tone
 * improvements) and moves between cards on request. The alert list is read live from the shared
 * alerts service by deck type, while extra non-alert cards are held locally. When a
 * non-suggestions deck runs out of alerts, it hands control to its parent deck: listeners are told
 * first, and then the parent lands on its last alert. Showing an alert card raises CardViewed
 * unless tracking is suppressed, and emotion cards can also report tone detector metrics.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Elvera.Common.Batteries.Events;
using Elvera.Desktop.Features;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.Main.Alerts;
using Elvera.Desktop.Main.Domain;
using Elvera.Desktop.Main.Utils;
using Elvera.Desktop.Attachment.EditField;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.ToneDetector;
using Elvera.Services.Premium;
using Elvera.UI.Classic.Assistant;
using Elvera.UI.Classic.ToneDetector.Models;
using Elvera.Utils;
using static Elvera.Desktop.Gnar.BusinessMetricTracker;
using LanguageExt;
using Elvera.Desktop.Main.Utils.Helpers;
using static LanguageExt.Prelude;

namespace Elvera.Desktop.Main.Controllers.Assistant
{
    /// <summary>
    /// Keep the current card and its position. Provides the ability to switch cards via the API
    /// </summary>
    [DebuggerDisplay("AssistantCardDeck [{" + null + nameof(DeckType) + ", nq}, Count = {" + null + nameof(DeckSize) + ", nq}]")]
    public class AssistantCardDeck
    {
        private readonly IAlerts _alerts;
        private readonly IEditFieldController _editFieldController;
        private readonly IPremiumController _premiumController;
        private readonly IBusinessMetricTracker _businessMetricTracker;
        private readonly IActiveCheckingContext _activeCheckingContext;
        private readonly IFeatureAvailabilityProvider _featureAvailabilityProvider;

        /// <summary>
        /// Raised with the new card when an alert card is shown without suppressed tracking, and
        /// whenever an emotion card is shown; the premium upgrade and learn-more jumps do not raise
        /// it.
        /// </summary>
        public event Event<AssistantCard> CardViewed;

        /// <summary>
        /// What type of cards are in the deck
        /// </summary>
        public DeckType DeckType { get; }

        /// <summary>
        /// Current Card in this deck
        /// </summary>
        public AssistantCard CurrentAssistantCard { get; internal set; }

        /// <summary>
        /// Current Alert. Maybe None, if a deck is empty of suggestions/alerts
        /// </summary>
        public Option<RenderableAlert> CurrentAlert =>
            CurrentAssistantCard?.RenderableAlert ?? None;

        /// <summary>
        /// Counts the alerts plus only the extra cards not marked suppressed; for example, 3
        /// alerts, one visible post-alert card and one suppressed one give 4. A missing alert list
        /// counts as zero.
        /// </summary>
        public int DeckSize =>
            (Alerts?.Count ?? 0) +
            PreAlertsCards.Count(c => !c.IsSuppressed) +
            PostAlertsCards.Count(c => !c.IsSuppressed);

        internal ListenerCollection<IAssistantCardDeckListener> Listeners { get; }

        /// <summary>
        /// Read on every access rather than cached, so it reflects the service's current list; deck
        /// types other than the two listed have no alert list.
        /// </summary>
        internal IRenderableAlertCollection Alerts =>
            DeckType switch
            {
                DeckType.Suggestions => _alerts.RegularAlerts,
                DeckType.ToneImprovements => _alerts.ToneImprovementAlerts,
                _ => null
            };

        /// <summary>
        /// Deck to fall back to when this one empties; may be null.
        /// </summary>
        private AssistantCardDeck ParentDeck { get; }
        private List<AssistantCard> PreAlertsCards { get; }
        private List<AssistantCard> PostAlertsCards { get; }

        public AssistantCardDeck(
            DeckType deckType,
            AssistantCardDeck parentDeck,
            IAlerts alerts,
            IEditFieldController editFieldController,
            IPremiumController premiumController,
            IBusinessMetricTracker businessMetricTracker,
            IActiveCheckingContext activeCheckingContext,
            IFeatureAvailabilityProvider featureAvailabilityProvider
        )
        {
            DeckType = deckType;
            ParentDeck = parentDeck;
            Listeners = new ListenerCollection<IAssistantCardDeckListener>();
            PreAlertsCards = new List<AssistantCard>();
            PostAlertsCards = new List<AssistantCard>();

            _alerts = alerts;
            _editFieldController = editFieldController;
            _premiumController = premiumController;
            _businessMetricTracker = businessMetricTracker;
            _activeCheckingContext = activeCheckingContext;
            _featureAvailabilityProvider = featureAvailabilityProvider;

            // Starts on the first alert with tracking suppressed, so building a deck never raises
            // CardViewed.
            SetCurrentCardForAlert(Alerts.HeadOrNone(), true);
        }

        /// <summary>
        /// Return true if we have at least one card after the current card
        /// </summary>
        internal bool HasNextCard() =>
            CurrentAlert != Alerts.LastOrNone();

        /// <summary>
        /// Return true if we have at least one card before the current card
        /// or if parent deck is not empty
        /// </summary>
        internal bool HasPreviousCard() =>
            CurrentAlert != Alerts.HeadOrNone() || (ParentDeck != null && ParentDeck.Alerts.Count > 0);

        /// <summary>
        /// Create card for given renderable alert and set it as current
        /// </summary>
        internal AssistantCard SetCurrentCardForAlert(Option<RenderableAlert> maybeRenderableAlert, bool suppressTracking = false) =>
            maybeRenderableAlert.Match(
                    renderableAlert =>
                    {
                        // The card captures the edit field's text at this moment along with the
                        // alert.
                        CurrentAssistantCard = new AssistantCard(renderableAlert, _editFieldController.Text.CurrentText.Value);
                        if (!suppressTracking)
                        {
                            TrackCardViewing();
                        }

                        // Returning None here makes the trailing IfNone yield the card just
                        // stored, so both this branch and the empty-suggestions branch return
                        // CurrentAssistantCard.
                        return None;
                    },
                    () =>
                    {
                        // Only non-suggestion decks hand over to the parent; the suggestions deck
                        // stays put and shows an empty card.
                        if (DeckType != DeckType.Suggestions)
                        {
                            // A parent with nothing countable is treated as absent, so SwitchDeck
                            // notifies listeners with null and returns a fresh empty card. This
                            // deck's own current card is left unchanged on this path.
                            var parentDeck = ParentDeck?.DeckSize > 0 ? ParentDeck : null;
                            return Some(SwitchDeck(parentDeck));
                        }

                        CurrentAssistantCard = new AssistantCard();
                        return None;
                    })
                .IfNone(CurrentAssistantCard);

        internal AssistantCard JumpToEmotionCard(EmotionList emotionList, bool trackInGnar, Option<AssistantCardDeck> toneDeck)
        {
            // Copies the tone alerts into a list so the card keeps the set present when it was
            // opened.
            var alerts = _alerts.ToneImprovementAlerts.ToList();
            CurrentAssistantCard = new AssistantCard(emotionList, alerts, toneDeck);

            // Metrics are optional, but CardViewed below fires either way.
            if (trackInGnar)
            {
                TrackEmotionsCardSelected(emotionList);
            }

            CardViewed?.Invoke(CurrentAssistantCard);

            return CurrentAssistantCard;
        }

        internal AssistantCard JumpToAdvancedIssues()
        {
            // Built from the hidden alerts grouped together; it does not raise CardViewed.
            CurrentAssistantCard = AssistantCard.CreatePremiumUpgradeCard(_alerts.HiddenAlerts.ToGroupedAlerts());
            return CurrentAssistantCard;
        }

        internal AssistantCard JumpToLearnMore()
        {
            // Wraps the current alert option, which is None when the current card is not an alert
            // card.
            CurrentAssistantCard = new AssistantCard(CurrentAlert);
            return CurrentAssistantCard;
        }

        /// <summary>
        /// These cards count toward DeckSize unless suppressed.
        /// </summary>
        internal void AddCardAfterAlerts(AssistantCard assistantCard) =>
            PostAlertsCards.Add(assistantCard);

        private void TrackEmotionsCardSelected(EmotionList emotionList)
        {
            // Only emotions with no user feedback yet are reported.
            var emotions = emotionList.Emotions
                .Where(emotion => emotion.Feedback == EmotionFeedback.Undefined)
                .Select(emotion => new EmotionInfo(emotion.Name, emotion.Confidence, emotion.IsBrandTone))
                .ToList();

            // Nothing is tracked when every emotion already has feedback or the list is empty.
            if (emotions.Any())
            {
                bool brandToneEnabled = emotionList.BrandTonesEnabled;
                int emotionCount = emotions.Count;
                // The session id stays None when there is no active session context.
                var sessionId = _activeCheckingContext.SessionContext
                    .Map(context => context.SessionId.Value);

                _businessMetricTracker.TrackShowToneDetectorCard(sessionId, brandToneEnabled, emotionCount, emotions, UiType.OverlayWindow);
            }
        }

        private void TrackCardViewing()
        {
            if (CurrentAssistantCard != null)
            {
                CardViewed?.Invoke(CurrentAssistantCard);
            }
        }

        private AssistantCard SwitchDeck(AssistantCardDeck newDeck)
        {
            // Listeners learn of the change before the new deck picks its card, so they see the
            // switch even when the new deck is null.
            Listeners.ForEach(x => x.OnDeckChange(newDeck, true));

            // The parent lands on its last alert with tracking on, so it raises its own CardViewed
            // when it has alerts; with no parent, a blank card is returned.
            return Optional(newDeck)
                .Map(deck => deck.SetCurrentCardForAlert(deck.Alerts.LastOrNone()))
                .IfNone(() => new AssistantCard());
        }
    }
}
