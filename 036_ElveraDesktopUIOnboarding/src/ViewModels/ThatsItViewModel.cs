/*
 * Final onboarding page offering a start button, a turn-off note and three link commands, all
 * routed to the listener. The start and turn-off texts include the current product name and are
 * renotified on brand switches. Each link command passes the clicked target together with a fixed
 * label naming which link it was.
 */
using System;
using System.Windows.Input;
using Elvera.Branding;
using Elvera.Desktop.UI.Onboarding.Properties;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
    public class ThatsItViewModel : PageOnboardingViewModel
    {
        private ICommand _startElveraCommand;
        private ICommand _learnMoreCommand;
        private ICommand _privacyPolicyCommand;
        private ICommand _userTrustGuidelinesCommand;

        /// <summary>
        /// allSet is the name reported if onboarding finishes on this page.
        /// </summary>
        public ThatsItViewModel(IOnboardingViewModelListener listener, IBrandingChangeNotifier brandingChangeNotifier) : base(listener, "allSet", brandingChangeNotifier)
        {

        }

        public string StartButtonText => string.Format(Resources.Onboarding_ThatsIt_StartButton, Brand.ProductName);

        public string TurnOffText => string.Format(Resources.Onboarding_ThatsIt_TurnOff, Brand.ProductName);

        public ICommand StartElveraCommand => GetCommand(ref _startElveraCommand, StartElveraExecute);

        public ICommand LearnMoreCommand => GetCommand(ref _learnMoreCommand, LearnMoreCommandExecute);

        public ICommand PrivacyPolicyCommand => GetCommand(ref _privacyPolicyCommand, PrivacyPolicyCommandExecute);

        public ICommand UserTrusGuidelinesCommand => GetCommand(ref _userTrustGuidelinesCommand, UserTrustGuidelinesCommandExecute);

        protected override void OnBrandChanged(IBrand brand)
        {
            NotifyPropertyChanged(nameof(StartButtonText));
            NotifyPropertyChanged(nameof(TurnOffText));
        }

        /// <summary>
        /// Forwards the start click to the listener; a null listener makes it a no-op.
        /// </summary>
        private void StartElveraExecute() => Listener?.OnStartElvera();

        /// <summary>
        /// The command parameter is converted with as, so anything that is not a Uri, including
        /// null, reaches the listener as null; the second argument labels the link.
        /// </summary>
        private void LearnMoreCommandExecute(object uri) => Listener?.OnLinkOpened(uri as Uri, "learnMore");

        private void PrivacyPolicyCommandExecute(object uri) => Listener?.OnLinkOpened(uri as Uri, "privacyPolicy");

        private void UserTrustGuidelinesCommandExecute(object uri) => Listener?.OnLinkOpened(uri as Uri, "userTrustGuidelines");
    }
}
