using System;
using Elvera.Desktop.UI.Onboarding.WebOnboarding.Interfaces;

namespace Elvera.Desktop.UI.Onboarding.WebOnboarding.Dummy
{
    /// <summary>
    /// The web view container's location until its binding sets the real one: a blank page.
    /// </summary>
    public class DummyUriProvider : IOnboardingUriProvider
    {
        public Uri WebOnboardingLocation { get; } = new Uri("about:blank");

        public Version WebOnboardingVersion { get; } = new Version(0, 0);
    }
}
