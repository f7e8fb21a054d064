using System.Windows;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.TextChecking.Suggestions.Feedback;

namespace Elvera.Desktop.Main.Controllers.InlineAlert
{
    /// <summary>
    /// Who acts on what the user does on an inline card.
    /// </summary>
    public interface IInlineAlertControllerListener
    {
        void OnAddToDictionary(RenderableAlert alert);

        void OnApplySuggestion(Suggestion suggestion);

        /// <summary>
        /// Comes before OnApplySuggestion, with the alert the suggestion fixes.
        /// </summary>
        void OnRegisterApplySuggestion(RenderableAlert alert);

        void OnDismiss(RenderableAlert alert, FeedbackOrigin origin);

        void OnSetCitationStyle(RenderableAlert alert, string citationStyle, Point position);

        /// <summary>
        /// The card is done: acted on or closed.
        /// </summary>
        void OnFinished();

        void OnTeaserMouseEnter();

        void OnTeaserMouseLeave();

        void OnCardMouseEnter();

        void OnCardMouseLeave();
    }
}
