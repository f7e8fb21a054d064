/*
 * Common base for onboarding pages: it holds the shared listener and the page name reported on
 * finish, maps NextCommand and FinishCommand to the listener, and gives a Dark close button that
 * media pages override.
 */
using System.Windows.Input;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
	public abstract class PageOnboardingViewModel : ViewModelBase
	{
		public PageOnboardingViewModel(IOnboardingViewModelListener listener, string name)
		{
			Listener = listener;
			ReportedPageName = name;
		}

		protected IOnboardingViewModelListener Listener { get; }

		protected string ReportedPageName { get; }

		public virtual CloseButtonStyle CloseButtonStyle => CloseButtonStyle.Dark;

		private ICommand _nextCommand;

		public virtual ICommand NextCommand => GetCommand(ref _nextCommand, Next);

		private ICommand _finishCommand;

		public ICommand FinishCommand => GetCommand(ref _finishCommand, FinishOnboarding);

		private void FinishOnboarding()
		{
			// A null listener makes both commands do nothing.
			Listener?.OnFinish(ReportedPageName);
		}

		private void Next()
		{
			Listener?.OnNext();
		}
	}
}
