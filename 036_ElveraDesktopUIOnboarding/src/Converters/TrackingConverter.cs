/*
 * Turns onboarding values into the forms the metric tracker expects: a role into a role variant,
 * and survey answers into one text line.
 */
using System.Collections.Generic;
using System.Linq;
using Elvera.Desktop.Core.Onboarding;
using Elvera.Desktop.Gnar;
using Elvera.Desktop.UI.Onboarding.ViewModels;

namespace Elvera.Desktop.UI.Onboarding.Converters
{
    public static class TrackingConverter
    {
        public static RoleVariant RoleVariantConverter(UserRole? userRole)
        {
            // A null role is treated as Other, and so is any role without its own case.
            return (userRole ?? UserRole.Other) switch
            {
                UserRole.Student => RoleVariant.Student,
                UserRole.Creator => RoleVariant.Creator,
                UserRole.Business => RoleVariant.Business,
                _ => RoleVariant.Other
            };
        }

        public static string PersonalizationSurveyAnswersToString(IEnumerable<SurveyQuestionOption> answers)
        {
            // For example, answers with keys a and b give "a, b".
            return string.Join(", ", answers.Map(a => a.Key));
        }
    }
}
