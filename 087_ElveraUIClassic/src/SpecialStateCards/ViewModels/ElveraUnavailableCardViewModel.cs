/*
 * Supplies the texts for a card shown when the service is unavailable. The card's only action is
 * the quit command of the header's options menu.
 */
using System.Windows.Input;

using Elvera.UI.Classic.Properties;
using Elvera.UI.Classic.RevisionPopup.ViewModels;

namespace Elvera.UI.Classic.SpecialStateCards.ViewModels
{
    public class ElveraUnavailableCardViewModel : ActionRequiredCardViewModel
    {
        public ElveraUnavailableCardViewModel(HeaderViewModel headerViewModel) :
            base(headerViewModel)
        {
        }

        public override string HeaderText => Resources.Card_ElveraUnavailable_Header;

        public override string DescriptionText => Resources.Card_ElveraUnavailable_Description;

        public override string ButtonText => Resources.Options_MenuItemText_Quit;

        /// <summary>
        /// The command is read from the header each time, so it follows whatever OptionsViewModel
        /// the header currently holds.
        /// </summary>
        public override ICommand ActionCommand => HeaderContent.OptionsViewModel.QuitCommand;
    }
}
