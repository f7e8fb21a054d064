using Elvera.UI.Classic.Cheetah.InProductOnboarding;

namespace Elvera.Desktop.Core.InProductOnboarding
{
    /// <summary>
    /// Shows the in-product onboarding's tips where the user has not seen them yet.
    /// </summary>
    public interface IInProductOnboardingManager
    {
        /// <summary>
        /// Shows the tip's first step at the element it names, unless that step is not to be shown.
        /// </summary>
        void ShowStep(StepDefinition<InProductOnboardingStep> step);
    }
}
