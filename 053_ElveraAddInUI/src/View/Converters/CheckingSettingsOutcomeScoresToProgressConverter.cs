/*
 * Picks the score of the single enabled outcome group as a progress value. values[0] must be
 * OutcomeSettings and values[1] OutcomeScores. Fewer than two values, or the wrong types, give
 * 0.0. The Correctness, Clarity and Engagement groups read the scores of the same names, while the
 * Delivery group reads Tone. Settings that match no single group also give 0.0.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Elvera.AddIn.Model.Checking;
using Elvera.Api.Data;
using Elvera.Batteries;

namespace Elvera.AddIn.UI.View.Converters
{
    public class CheckingSettingsOutcomeScoresToProgressConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The conditions short-circuit in order, so values[1] is read only after the length
            // check passes.
            if (values.Length < 2 || 
                values[0] == null || !(values[0] is OutcomeSettings settings) ||
                values[1] == null || !(values[1] is OutcomeScores scores))
            {
                return 0.0;
            }

            if (settings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.CorrectnessGroup))
            {
                return scores.Correctness;
            }

            if (settings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.ClarityGroup))
            {
                return scores.Clarity;
            }

            if (settings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.EngagementGroup))
            {
                return scores.Engagement;
            }

            if (settings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.DeliveryGroup))
            {
                return scores.Tone;
            }

            if (settings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.StyleGuideGroup))
            {
                // The style-guide score is optional, and the lambda supplies 0.0 when it is
                // absent.
                return scores.StyleGuide.TryGetSome(() => 0.0);
            }

            return 0.0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
