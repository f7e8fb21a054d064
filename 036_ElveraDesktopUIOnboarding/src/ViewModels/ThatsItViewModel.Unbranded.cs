/*
 * Final page reported as allSet: StartElveraCommand hands off to the listener, and three link
 * commands pass the command parameter as a Uri, together with a fixed link name, to OnLinkOpened.
 */
using System;
using System.Windows.Input;

namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
    public class ThatsItViewModel : PageOnboardingViewModel
	{
		public ThatsItViewModel(IOnboardingViewModelListener listener) : base(listener, "allSet")
		{
		}

		private ICommand _startElveraCommand;

		private ICommand _learnMoreCommand;

        private ICommand _privacyPolicyCommand;

        private ICommand _userTrustGuidelinesCommand;

        public ICommand StartElveraCommand => GetCommand(ref _startElveraCommand, StartElveraExecute);

		public ICommand LearnMoreCommand => GetCommand(ref _learnMoreCommand, LearnMoreCommandExecute);

        public ICommand PrivacyPolicyCommand => GetCommand(ref _privacyPolicyCommand, PrivacyPolicyCommandExecute);

        public ICommand UserTrusGuidelinesCommand => GetCommand(ref _userTrustGuidelinesCommand, UserTrustGuidelinesCommandExecute);

        private void StartElveraExecute()
		{
			Listener?.OnStartElvera();
		}

		private void LearnMoreCommandExecute(object uri)
		{
			// The parameter is cast with as, so any argument that is not a Uri, such as a plain
			// string, reaches the listener as null.
			Listener?.OnLinkOpened(uri as Uri, "learnMore");
		}

        private void PrivacyPolicyCommandExecute(object uri)
        {
            // Same pattern as above; only the link name differs, which is how the listener tells
            // the links apart.
            Listener?.OnLinkOpened(uri as Uri, "privacyPolicy");
        }

        private void UserTrustGuidelinesCommandExecute(object uri)
        {
            Listener?.OnLinkOpened(uri as Uri, "userTrustGuidelines");
        }
    }
}
