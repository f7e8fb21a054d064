using System.Collections.Generic;
using Elvera.Common.Batteries.Events;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Suggestions;

namespace Elvera.Desktop.Main.Alerts
{
    /// <summary>
    /// The attached field's alerts as the cards and underlines show them: the regular ones in the
    /// text's order, the tone improvements, the alerts the user's plan hides; which are shown, and
    /// the user's actions on them.
    /// </summary>
    public interface IAlerts
    {
        /// <summary>
        /// Every alert, shown or not.
        /// </summary>
        IRenderableAlertCollection AllRenderableAlerts { get; }

        /// <summary>
        /// The alerts the suggestion cards go through: shown, and no tone improvement.
        /// </summary>
        IRenderableAlertCollection RegularAlerts { get; }

        IRenderableAlertCollection ToneImprovementAlerts { get; }

        IReadOnlyList<HiddenAlert> HiddenAlerts { get; }

        event Event RenderableAlertsChanged;

        event Event HiddenAlertsChanged;

        /// <summary>
        /// Raised once an accepted suggestion is in the field's text.
        /// </summary>
        event Event<Suggestion> SuggestionApplied;

        /// <summary>
        /// Puts the suggestion's text in the field and tells the checking service it was accepted;
        /// false when the field refused it.
        /// </summary>
        bool ApplySuggestion(RenderableAlert alert, Suggestion suggestion);

        /// <summary>
        /// Removes the alert and tells the checking service it was dismissed.
        /// </summary>
        void Dismiss(RenderableAlert alert, Elvera.Domain.TextChecking.Suggestions.Feedback.FeedbackOrigin? origin);

        /// <summary>
        /// Removes the alert here only: the service is told nothing.
        /// </summary>
        void Skip(RenderableAlert alert);

        /// <summary>
        /// Adds the alert's word to the user's dictionary, which removes the alert.
        /// </summary>
        void AddToDictionary(RenderableAlert alert);

        /// <summary>
        /// The user marked the alert as read (a key takeaway, a notice); acknowledged ones go away.
        /// </summary>
        void Acknowledge(RenderableAlert alert, bool wasAcknowledged);

        /// <summary>
        /// The user marked a key takeaway as worth reading, or not.
        /// </summary>
        void MarkKeyPoint(RenderableAlert alert, bool isKeyPoint);

        /// <summary>
        /// Passes a server-described card's user action to the checking service.
        /// </summary>
        void Notify(string controlId, string actionType);

        void SetCurrentAlert(RenderableAlert alert, AlertRelativePosition position = AlertRelativePosition.Current);

        void ShowAllAlerts();

        void HideAllAlerts();

        void ShowMutedAlerts();

        void HideMutedAlerts();

        /// <summary>
        /// Takes away the underlines of the alerts the user's plan hides, which an open card may
        /// have shown.
        /// </summary>
        void HideOnlyHiddenAlerts();
    }
}
