/*
 * Maps the current checking settings to one of seven values of any type, which are assigned
 * through the properties. Spellchecking settings pick Critical. Outcome settings pick AllIssues
 * when all groups are enabled, and otherwise the value of the group for which
 * IsOnlyOutcomeGroupFilterEnabled holds. Anything else gives DependencyProperty.UnsetValue, so the
 * binding uses its fallback. Subclasses fix the type to Brush, string or Style.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Model.Checking;

namespace Elvera.AddIn.UI.View.Converters
{
    public class CheckingSettingsConverter<T> : IValueConverter
    {
        public T Critical { get; set; }
        public T AllIssues { get; set; }
        public T Correctness { get; set; }
        public T Clarity { get; set; }
        public T Engagement { get; set; }
        public T Delivery { get; set; }
        public T StyleGuide { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The is test already fails for null, so null and values of other types both return
            // UnsetValue.
            if (value == null || !(value is ICheckingSettings))
            {
                return DependencyProperty.UnsetValue;
            }

            var settings = value as ICheckingSettings;
            if (settings is SpellcheckingSettings)
            {
                return Critical;
            }
            if (settings is OutcomeSettings)
            {
                var outcomeSettings = settings as OutcomeSettings;
                // The all-groups test must run before the single-group tests. Outcome settings
                // that match neither test fall through to UnsetValue, and so does a group whose
                // property was never set, which leaves default(T).
                if (outcomeSettings.IsAllOutcomeGroupsFilterEnabled)
                {
                    return AllIssues;
                }
                if (outcomeSettings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.CorrectnessGroup))
                {
                    return Correctness;
                }
                if (outcomeSettings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.ClarityGroup))
                {
                    return Clarity;
                }
                if (outcomeSettings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.EngagementGroup))
                {
                    return Engagement;
                }
                if (outcomeSettings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.DeliveryGroup))
                {
                    return Delivery;
                }
                if (outcomeSettings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.StyleGuideGroup))
                {
                    return StyleGuide;
                }
            }
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
