/*
 * Adds two start-up flags to the web onboarding location and the stored onboarding settings.
 */
using Elvera.Desktop.Core.Onboarding;
using Elvera.Desktop.UI.Onboarding.WebOnboarding.Interfaces;
using Elvera.Desktop.UI.Settings;

namespace Elvera.Desktop.UI.Onboarding
{
	public interface IOnboardingSettingsProvider : IOnboardingUriProvider, IOnboardingSettingsStorage
	{
		bool ShowOnboardingOnAppStart { get; set; }
		bool ShowMiniHubOnAppStart { get; set; }
	}
}
