namespace Elvera.UI.Classic.Plagiarism
{
    /// <summary>
    /// The steps of the plagiarism check's in-product onboarding.
    /// </summary>
    public enum PlagiarismOnboardingStep
    {
        Assistant
    }
}
