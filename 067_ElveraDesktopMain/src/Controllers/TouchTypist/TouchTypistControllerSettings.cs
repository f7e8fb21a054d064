/*
 * Reads the touch typist accessibility feature flag once, in the constructor, and exposes that
 * value unchanged for the lifetime of the settings object.
 */
using Elvera.Desktop.Features;

namespace Elvera.Desktop.Main.Controllers.TouchTypist
{
    public class TouchTypistControllerSettings : ITouchTypistControllerSettings
    {
        public TouchTypistControllerSettings(IFeatureAvailabilityProvider featureAvailabilityProvider)
        {
            IsAccessibilityExperienceEnabled = featureAvailabilityProvider.IsTouchTypistAccessibilityExperienceEnabled;
        }

        public bool IsAccessibilityExperienceEnabled { get; }
    }
}
