namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// The onboarding pages, named as the pages report themselves (matched without regard to case).
    /// </summary>
    public enum OnboardingPage
    {
        WelcomePage,
        BasicTutorial,
        AssistantTutorial,
        UpgradeToPremium,
        PersonalizeSurveyRoleStep,
        PersonalizeSurveyGoalsStep,
        PersonalizedUpgradeToPremium,
        AllSet
    }
}
