/*
 * Turns checking filters into localized display names for the UI: a static table built once from
 * the resource strings pairs each known outcome filter with a name, and the lookup method falls
 * back to a generic unknown-filter string for any filter not in the table.
 */
namespace Elvera.AddIn.UI
{
    using System.Collections.Generic;

    using Elvera.AddIn.Model.Checking;
    using Elvera.AddIn.UI.Resources.Properties;

    using CheckingFilter = Elvera.AddIn.Interfaces.ICheckingFilter;

    public static class ResourcesHelper
    {
        #region Private static fields.

        /// <summary>
        /// Built once when the class is first used; both the group filters and the individual
        /// outcome filters are keys, and several of them share the same display string.
        /// </summary>
        private static readonly IDictionary<CheckingFilter, string> CheckingFilterToDisplayName =
            new Dictionary<CheckingFilter, string>
                {
                    { OutcomeFilter.CorrectnessGroup, Resources.Properties.Resources.Outcome_CorrectnessGroup_DisplayName },
                    { OutcomeFilter.ClarityGroup, Resources.Properties.Resources.Outcome_ClarityGroup_DisplayName },
                    { OutcomeFilter.EngagementGroup, Resources.Properties.Resources.Outcome_EngagementGroup_DisplayName },
                    { OutcomeFilter.DeliveryGroup, Resources.Properties.Resources.Outcome_DeliveryGroup_DisplayName },
                    { OutcomeFilter.StyleGuideGroup, Resources.Properties.Resources.Outcome_StyleGuideGroup_DisplayName },
                    { OutcomeFilter.Correctness, Resources.Properties.Resources.Outcome_CorrectnessGroup_DisplayName },
                    { OutcomeFilter.Clarity, Resources.Properties.Resources.Outcome_Clarity_DisplayName },
                    { OutcomeFilter.Engagement, Resources.Properties.Resources.Outcome_EngagementGroup_DisplayName },
                    { OutcomeFilter.Delivery, Resources.Properties.Resources.Outcome_DeliveryGroup_DisplayName },
                    { OutcomeFilter.StyleGuide, Resources.Properties.Resources.Outcome_StyleGuideGroup_DisplayName },
                    { OutcomeFilter.Plagiarism, Resources.Properties.Resources.Outcome_Plagiarism_DisplayName }
                };

        #endregion

        #region Public static methods.

        public static string GetCheckingFilterDisplayName(CheckingFilter checkingFilter)
        {
            // The dictionary's default equality for the key type decides a match; a null filter
            // makes ContainsKey throw ArgumentNullException rather than reach the fallback.
            return CheckingFilterToDisplayName.ContainsKey(checkingFilter) ? CheckingFilterToDisplayName[checkingFilter] : Resources.Properties.Resources.CheckingFilter_Unknown;
        }

        #endregion
    }
}
