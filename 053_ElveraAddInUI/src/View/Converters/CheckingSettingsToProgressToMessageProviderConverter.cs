/*
 * Picks the progress-to-message provider a view shows, based on which single outcome group filter
 * is enabled in the checking settings.
 */
using Elvera.AddIn.Model.Checking;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Elvera.AddIn.UI.View.Converters
{
    public class CheckingSettingsToProgressToMessageProviderConverter : IValueConverter
    {
        public OutcomeProgressToMessageProvider Correctness { get; set; }
        public OutcomeProgressToMessageProvider Clarity { get; set; }
        public OutcomeProgressToMessageProvider Engagement { get; set; }
        public OutcomeProgressToMessageProvider Delivery { get; set; }
        public OutcomeProgressToMessageProvider StyleGuide { get; set; }
        /// <summary>
        /// Only Default gets an instance up front; the group providers stay null unless set, and
        /// Convert then returns null for that group.
        /// </summary>
        public OutcomeProgressToMessageProvider Default { get; set; } = new OutcomeProgressToMessageProvider();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not OutcomeSettings, including null or UnsetValue, gets Default.
            if (!(value is OutcomeSettings settings))
            {
                return Default;
            }

            // The groups are tested in a fixed order and the first one reported as the only
            // enabled filter wins; if none is, Default is returned.
            if (settings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.CorrectnessGroup))
            {
                return Correctness;
            }

            if (settings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.ClarityGroup))
            {
                return Clarity;
            }

            if (settings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.EngagementGroup))
            {
                return Engagement;
            }

            if (settings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.DeliveryGroup))
            {
                return Delivery;
            }

            if (settings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.StyleGuideGroup))
            {
                return StyleGuide;
            }

            return Default;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
