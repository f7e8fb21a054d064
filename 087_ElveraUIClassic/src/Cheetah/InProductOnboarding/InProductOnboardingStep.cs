/*
 * Lists the in-product onboarding steps and gives each a lowercase code through EnumMember, which
 * the attached JSON converter reads.
 */
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

using Elvera.Common.Serialization.Json;

namespace Elvera.UI.Classic.Cheetah.InProductOnboarding
{
    [JsonConverter(typeof(TolerantEnumConverter))]
    public enum InProductOnboardingStep
    {
        [EnumMember(Value = "initial")]
        ElveraGoInitial,

        [EnumMember(Value = "prompts")]
        ElveraGoPrompts,

        [EnumMember(Value = "review")]
        ElveraGoReview,

        [EnumMember(Value = "rewrite")]
        ElveraGoRewrite,

        /// <summary>
        /// Pinned to 4, the same value it would take anyway after the first four members.
        /// </summary>
        [EnumMember(Value = "khInGgo")]
        KhInElveraGo = 4
    }
}
