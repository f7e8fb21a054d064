namespace Elvera.Desktop.Core.Onboarding
{
    /// <summary>
    /// An event the onboarding page asks the app to track.
    /// </summary>
    public class OnboardingTrackingEvent
    {
        public string? Name { get; set; }
    }
}
