/*
 * Welcome page reported as welcomePage, whose sign-up and log-in commands forward straight to the
 * listener; it keeps the base Next and Finish commands and the Dark close button.
 */
using System.Windows.Input;

namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
	public class ElevateYourWritingViewModel : PageOnboardingViewModel
	{
		public ElevateYourWritingViewModel(IOnboardingViewModelListener listener) : base(listener, "welcomePage")
		{
		}

		private ICommand _signUpCommand;

		public ICommand SignUpCommand => GetCommand(ref _signUpCommand, SignUpExecute);

		private ICommand _logInCommand;

		public ICommand LogInCommand => GetCommand(ref _logInCommand, LogInExecute);

		private void LogInExecute()
		{
			Listener.OnLogIn();
		}

		private void SignUpExecute()
		{
			Listener.OnSignUp();
		}
	}
}
