using Elvera.Domain.Models.Suggestions;
using Elvera.UI.Classic.Properties;
using System.Windows.Documents;

namespace Elvera.UI.Classic.InlineCard.ViewModels
{
    /// <summary>
    /// This ViewModel is designed to show the "Undo autocorrect" suggestion to users.
    /// </summary>
    public class CardSuggestionUndoAutocorrectViewModel : CardSuggestionViewModel
    {
        /// <summary>
        /// This method sets a custom title for the "Undo autocorrect" suggestion.
        /// </summary>
        /// <param name="suggestion">
        /// A suggestion containing information for a custom title.
        /// </param>
        public override void SetTitle(Suggestion suggestion)
        {
            // The localized format fills its first placeholder with the suggestion's own title;
            // string.Format throws a FormatException if the resource references a placeholder
            // index above zero.
            Title = new Run(string.Format(Resources.Card_UndoAutocorrect_Title, suggestion.Title));
        }
    }
}
