/*
 * Shows, activates or hides the mini hub window bound to a view model.
 */
using Elvera.Desktop.UI.Onboarding.ViewModels;

namespace Elvera.Desktop.UI.Onboarding
{
	public interface IMiniHubPresenter
	{
		void ShowPresenter(MiniHubViewModel dataContext);

		void ActivateIfVisible();

		void HidePresenter();
	}
}
