/*
 * Supplies where the web onboarding is loaded from and its version.
 */
using System;

namespace Elvera.Desktop.UI.Onboarding.WebOnboarding.Interfaces
{
	public interface IOnboardingUriProvider
	{
		Uri WebOnboardingLocation { get; }
		Version WebOnboardingVersion { get; }
	}
}
