/*
 * Backs an action card that asks the user to start onboarding: header, description and button text
 * come from resources, and the card's command raises ActionClicked so a subscriber can react to
 * the button.
 */
using System.Windows.Input;
using Elvera.Common.Batteries.Events;
using Elvera.UI.Classic.Properties;
using Elvera.UI.Classic.RevisionPopup.ViewModels;
using Elvera.UI.Common.CustomControls;

namespace Elvera.UI.Classic.SpecialStateCards.ViewModels
{
    public class OnboardingRequiredStateViewModel : ActionRequiredCardViewModel
    {
        private ICommand? _startOnboardingCommand;

        public OnboardingRequiredStateViewModel(HeaderViewModel headerViewModel) : base(headerViewModel)
        {
        }

        public event Event? ActionClicked;
        
        public override string? HeaderText => Resources.Card_StartOnboarding_Header;

        public override string DescriptionText => Resources.Card_StartOnboarding_Description;

        public override string? ButtonText => Resources.Card_StartOnboarding_ButtonText;

        /// <summary>
        /// The backing field is passed by reference to the base GetCommand helper together with the
        /// execute method.
        /// </summary>
        public override ICommand ActionCommand => GetCommand(ref _startOnboardingCommand, StartOnboardingCommandExecute);

        public override AccessibleButtonType AccessibleCommandType => AccessibleButtonType.None;

        /// <summary>
        /// With no subscriber attached, a click does nothing.
        /// </summary>
        private void StartOnboardingCommandExecute() => ActionClicked?.Invoke();
    }
}
