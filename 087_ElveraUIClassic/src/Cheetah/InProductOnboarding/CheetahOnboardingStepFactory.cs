using System.Windows;
using Elvera.Desktop.Core.InProductOnboarding;

namespace Elvera.UI.Classic.Cheetah.InProductOnboarding
{
    /// <summary>
    /// The AI writing card's onboarding tips, each pointing at the card's control it explains.
    /// </summary>
    public static class CheetahOnboardingStepFactory
    {
        /// <summary>
        /// The knowledge hub's tip, at the prompt's text box.
        /// </summary>
        public static StepDefinition<InProductOnboardingStep> CreateKhStep(DependencyObject targetElement) =>
            Create(InProductOnboardingStep.KhInElveraGo, targetElement);

        /// <summary>
        /// The tip on the actions to start with.
        /// </summary>
        public static StepDefinition<InProductOnboardingStep> CreatePromptsStep(DependencyObject targetElement) =>
            Create(InProductOnboardingStep.ElveraGoPrompts, targetElement);

        /// <summary>
        /// The tip on reviewing a result through the actions it suggests.
        /// </summary>
        public static StepDefinition<InProductOnboardingStep> CreateReviewStep(DependencyObject targetElement) =>
            Create(InProductOnboardingStep.ElveraGoReview, targetElement);

        private static StepDefinition<InProductOnboardingStep> Create(InProductOnboardingStep step, DependencyObject targetElement) =>
            new StepDefinition<InProductOnboardingStep> { InitialStep = step, [step] = targetElement };
    }
}
