namespace Elvera.Desktop.Core.Onboarding.OnboardingElements
{
    /// <summary>
    /// An element of the app that the onboarding page points at.
    /// </summary>
    public enum Element
    {
        GButton
    }
}
