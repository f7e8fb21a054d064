using Elvera.Desktop.UI.Onboarding.ViewModels;

namespace Elvera.Desktop.UI.Onboarding
{
	/// <summary>
	/// Provides interface for presenting native onboarding.
	/// </summary>
	public interface INativeOnboardingPresenter
	{
		/// <summary>
		/// Shows the native onboarding window, bound to the given view model.
		/// </summary>
		void ShowNativeOnboarding(OnboardingViewModel nativeOnboardingViewModel);
	}
}
