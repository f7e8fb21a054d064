using Elvera.Common.Batteries.Events;

namespace Elvera.Desktop.UI.Onboarding.WebOnboarding.Interfaces
{
	/// <summary>
	/// Provides interface for presenting onboarding web-page.
	/// </summary>
	public interface IWebOnboardingPresenter
	{
		/// <summary>
		/// Raised when the web onboarding view cannot start.
		/// </summary>
		event Event WebOnboardingInitializationError;

		void ShowWebOnboarding();

		void ActivateWebOnboarding();
	}
}
