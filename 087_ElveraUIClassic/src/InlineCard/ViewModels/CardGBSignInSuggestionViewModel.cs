/*
 * Holds only a login command, which the owner assigns and which is stored through the base
 * SetProperty.
 */
using System.Windows.Input;

namespace Elvera.UI.Classic.InlineCard.ViewModels
{
    public class CardGBSignInSuggestionViewModel : CardItemViewModel
    {
        private ICommand _logInCommand;

        public ICommand LoginCommand
        {
            get => _logInCommand;
            set => SetProperty(ref _logInCommand, value);
        }
    }
}
