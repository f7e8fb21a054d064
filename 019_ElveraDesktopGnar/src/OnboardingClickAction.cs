namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// The links of the onboarding's last page.
    /// </summary>
    public enum OnboardingClickAction
    {
        LearnMore,
        PrivacyPolicy,
        UserTrustGuidelines
    }
}
