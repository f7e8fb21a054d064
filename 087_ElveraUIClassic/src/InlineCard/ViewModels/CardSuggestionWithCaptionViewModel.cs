/*
 * Extends a card suggestion view model with a WPF Inline caption; setting it goes through
 * SetProperty under the literal name "Caption", which must track renames.
 */
using System.Windows.Documents;

namespace Elvera.UI.Classic.InlineCard.ViewModels
{
    public class CardSuggestionWithCaptionViewModel : CardSuggestionViewModel
    {
        public CardSuggestionWithCaptionViewModel()
        {
        }

        private Inline _caption;
        public Inline Caption
        {
            get => _caption;
            set => SetProperty(ref _caption, value, "Caption");
        }
    }
}
