namespace Elvera.Utils
{
    /// <summary>
    /// The onboarding that the experiment chose for this install: the native pages or the web page.
    /// </summary>
    public enum OnboardingType
    {
        Native,
        Web
    }
}
