/*
 * Maps onboarding steps to and from their lowercase codes by hand, matching the EnumMember values,
 * and falls back to enum name parsing.
 */
using System;
using System.Text.Json.Serialization;

namespace Elvera.UI.Classic.Cheetah.InProductOnboarding
{
    public static class InProductOnboardingStepConverter
    {
        /// <summary>
        /// An undefined value takes the default arm; for example (InProductOnboardingStep)7 becomes
        /// "7", which FromString parses back.
        /// </summary>
        public static string ToString(InProductOnboardingStep step)
        {
            // "khInGgo" has a case here, so KhInElveraGo is written as its EnumMember code, not its
            // member name.
            return step switch
            {
                InProductOnboardingStep.KhInElveraGo => "khInGgo",
                InProductOnboardingStep.ElveraGoInitial => "initial",
                InProductOnboardingStep.ElveraGoPrompts => "prompts",
                InProductOnboardingStep.ElveraGoReview => "review",
                InProductOnboardingStep.ElveraGoRewrite => "rewrite",
                _ => step.ToString(),
            };
        }

        public static InProductOnboardingStep FromString(string value)
        {
            // Codes match case-sensitively. Anything else goes to Enum.Parse, which ignores case
            // and accepts member names or numbers such as "4", but throws on unknown text or null,
            // so "Review" fails.
            return value switch
            {
                "khInGgo" => InProductOnboardingStep.KhInElveraGo,
                "initial" => InProductOnboardingStep.ElveraGoInitial,
                "prompts" => InProductOnboardingStep.ElveraGoPrompts,
                "review" => InProductOnboardingStep.ElveraGoReview,
                "rewrite" => InProductOnboardingStep.ElveraGoRewrite,
                _ => (InProductOnboardingStep)Enum.Parse(typeof(InProductOnboardingStep), value, ignoreCase: true),
            };
        }
    }
}
