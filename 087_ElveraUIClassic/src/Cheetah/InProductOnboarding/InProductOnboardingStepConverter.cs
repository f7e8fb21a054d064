using System;
using System.Text.Json.Serialization;

namespace Elvera.UI.Classic.Cheetah.InProductOnboarding
{
    public static class InProductOnboardingStepConverter
    {
        public static string ToString(InProductOnboardingStep step)
        {
            // "khInGgo" has no case here, so KhInElveraGo is written as its member name, not its
            // EnumMember code.
            return step switch
            {
                InProductOnboardingStep.ElveraGoInitial => "initial",
                InProductOnboardingStep.ElveraGoPrompts => "prompts",
                InProductOnboardingStep.ElveraGoReview => "review",
                InProductOnboardingStep.ElveraGoRewrite => "rewrite",
                _ => step.ToString(),
            };
        }

        /// <summary>
        /// Falls back to Enum.Parse on the member name, ignoring case; text that is neither a known
        /// code nor a member name throws.
        /// </summary>
        public static InProductOnboardingStep FromString(string value)
        {
            return value switch
            {
                "initial" => InProductOnboardingStep.ElveraGoInitial,
                "prompts" => InProductOnboardingStep.ElveraGoPrompts,
                "review" => InProductOnboardingStep.ElveraGoReview,
                "rewrite" => InProductOnboardingStep.ElveraGoRewrite,
                _ => (InProductOnboardingStep)Enum.Parse(typeof(InProductOnboardingStep), value, ignoreCase: true),
            };
        }
    }
}
