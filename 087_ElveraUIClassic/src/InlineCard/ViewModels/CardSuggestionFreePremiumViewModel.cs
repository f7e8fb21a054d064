/*
 * A view-model subclass that adds no members and takes all its state and behaviour from
 * CardSuggestionViewModel.
 */
#pragma warning disable S1104 // Class fields should not have public accessibility

namespace Elvera.UI.Classic.InlineCard.ViewModels
{
    public class CardSuggestionFreePremiumViewModel : CardSuggestionViewModel
    {
        public CardSuggestionFreePremiumViewModel()
        {
        }
    }
}
