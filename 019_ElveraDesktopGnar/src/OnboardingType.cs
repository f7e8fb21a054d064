namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// Which onboarding the user was shown.
    /// </summary>
    public enum OnboardingType
    {
        Native,
        Web
    }
}
