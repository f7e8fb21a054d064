/*
 * Adds a chosen outcome group to the threshold lookup. GetMessage reads that group's score and
 * passes it to the base lookup with the original progress fixed at 0. Delivery uses the Tone
 * score, and the style guide uses its optional score, or 0 when it is absent. A null filter, null
 * scores or an unmatched group give an empty string.
 */
using System;
using Elvera.AddIn.Model.Checking;
using Elvera.Api.Data;
using Elvera.Batteries;

namespace Elvera.AddIn.UI.View.Converters
{
    public class OutcomeProgressToMessageProvider : ProgressToMessageProvider
    {
        public OutcomeFilter OutcomeFilter { get; set; }
        public bool UseCustomMessage { get; set; }

        public string GetMessage(OutcomeScores scores, string customMessage = null)
        {
            if (OutcomeFilter == null || scores == null)
            {
                return string.Empty;
            }

            if (!UseCustomMessage)
            {
                customMessage = null;
            }

            // Because the original progress is 0, a score of 0 or less returns the lowest
            // threshold's message, and a positive score is compared against the thresholds.
            if (OutcomeFilter.Equals(OutcomeFilter.CorrectnessGroup))
            {
                return GetMessage(0, scores.Correctness, customMessage);
            }
            if (OutcomeFilter.Equals(OutcomeFilter.ClarityGroup))
            {
                return GetMessage(0, scores.Clarity, customMessage);
            }
            if (OutcomeFilter.Equals(OutcomeFilter.EngagementGroup))
            {
                return GetMessage(0, scores.Engagement, customMessage);
            }
            if (OutcomeFilter.Equals(OutcomeFilter.DeliveryGroup))
            {
                return GetMessage(0, scores.Tone, customMessage);
            }
            if (OutcomeFilter.Equals(OutcomeFilter.StyleGuideGroup))
            {
                return GetMessage(0, scores.StyleGuide.TryGetSome(() => (double)0), customMessage);
            }
            return string.Empty;
        }
    }
}
