namespace Elvera.AddIn.UI
{
    using System.Collections.Generic;

    using Elvera.AddIn.Model.Checking;
    using Elvera.AddIn.UI.Resources.Properties;

    using CheckingFilter = Elvera.AddIn.Interfaces.ICheckingFilter;

    public static class ResourcesHelper
    {
        #region Private static fields.

        private static readonly IDictionary<CheckingFilter, string> CheckingFilterToDisplayName =
            new Dictionary<CheckingFilter, string>
                {
                    { OutcomeFilter.CorrectnessGroup, Resources.Outcome_CorrectnessGroup_DisplayName },
                    { OutcomeFilter.ClarityGroup, Resources.Outcome_ClarityGroup_DisplayName },
                    { OutcomeFilter.EngagementGroup, Resources.Outcome_EngagementGroup_DisplayName },
                    { OutcomeFilter.DeliveryGroup, Resources.Outcome_DeliveryGroup_DisplayName },
                    { OutcomeFilter.StyleGuideGroup, Resources.Outcome_StyleGuideGroup_DisplayName },
                    { OutcomeFilter.Correctness, Resources.Outcome_CorrectnessGroup_DisplayName },
                    { OutcomeFilter.Clarity, Resources.Outcome_Clarity_DisplayName },
                    { OutcomeFilter.Engagement, Resources.Outcome_EngagementGroup_DisplayName },
                    { OutcomeFilter.Delivery, Resources.Outcome_DeliveryGroup_DisplayName },
                    { OutcomeFilter.StyleGuide, Resources.Outcome_StyleGuideGroup_DisplayName },
                    { OutcomeFilter.Plagiarism, Resources.Outcome_Plagiarism_DisplayName }
                };

        #endregion

        #region Public static methods.

        public static string GetCheckingFilterDisplayName(CheckingFilter checkingFilter)
        {
            return CheckingFilterToDisplayName.ContainsKey(checkingFilter) ? CheckingFilterToDisplayName[checkingFilter] : Resources.CheckingFilter_Unknown;
        }

        #endregion
    }
}
