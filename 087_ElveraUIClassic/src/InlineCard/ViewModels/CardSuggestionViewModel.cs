using System.Windows.Documents;
using Elvera.Domain.Models.Suggestions;
using Elvera.UI.Classic.Common.Formatting;

namespace Elvera.UI.Classic.InlineCard.ViewModels
{
    /// <summary>
    /// An inline card item that offers one suggestion under its title.
    /// </summary>
    public class CardSuggestionViewModel : CardItemViewModel
    {
        private Inline _title;

        public Inline Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        /// <summary>
        /// The suggestion's own title, with its markup formatted; subclasses word it otherwise.
        /// </summary>
        public virtual void SetTitle(Suggestion suggestion)
        {
            Title = FormattingHelper.FormatCaption(suggestion.Title);
        }
    }
}
