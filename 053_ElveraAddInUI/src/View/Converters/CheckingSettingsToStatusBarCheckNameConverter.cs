/*
 * Builds the status-bar label for the current check from two bound values: the checking settings
 * and an issue count. Spellchecking settings, and each outcome group matched by
 * IsOnlyOutcomeGroupFilterEnabled, choose between a singular and a plural message through
 * NumberToMessageType. When all outcome groups are enabled, AllIssuesMessage is returned whatever
 * the count. Settings of another kind, and outcome settings that match no test, give
 * DependencyProperty.UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Model.Checking;

namespace Elvera.AddIn.UI.View.Converters
{
    internal class CheckingSettingsToStatusBarCheckNameConverter : IMultiValueConverter
    {
        /// <summary>
        /// Each pair below holds the singular and plural label for one check. A property left
        /// unassigned is null, and that null is returned as the label.
        /// </summary>
        public string AllIssuesMessage { get; set; }
        public string CorrectnessMessage { get; set; }
        public string CorrectnessMessagePlural { get; set; }
        public string ClarityMessage { get; set; }
        public string ClarityMessagePlural { get; set; }
        public string EngagementMessage { get; set; }
        public string EngagementMessagePlural { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryMessagePlural { get; set; }
        public string StyleGuideMessage { get; set; }
        public string StyleGuideMessagePlural { get; set; }
        public string CriticalIssueMessage { get; set; }
        public string CriticalIssueMessagePlural { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects at least two values, because values[0] and values[1] are indexed without a
            // length check. The count is parsed from the value's text, so 5 and "5" both work, but
            // "2.5" gives UnsetValue.
            if (values[0] == null || !(values[0] is ICheckingSettings) ||
                values[1] == null || !int.TryParse(values[1].ToString(), out int count))
            {
                return DependencyProperty.UnsetValue;
            }
            var settings = values[0] as ICheckingSettings; 
            if ((settings is SpellcheckingSettings))
            {
                return NumberToMessageType(count, CriticalIssueMessage, CriticalIssueMessagePlural);
            }
            if ((settings is OutcomeSettings))
            {
                var outcomeSettings = settings as OutcomeSettings;
                // This test runs before the single-group tests, and the all-issues label ignores
                // the count.
                if (outcomeSettings.IsAllOutcomeGroupsFilterEnabled)
                {
                    return AllIssuesMessage;
                }
                if (outcomeSettings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.CorrectnessGroup))
                {
                    return NumberToMessageType(count, CorrectnessMessage, CorrectnessMessagePlural);
                }
                if (outcomeSettings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.ClarityGroup))
                {
                    return NumberToMessageType(count, ClarityMessage, ClarityMessagePlural);
                }
                if (outcomeSettings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.EngagementGroup))
                {
                    return NumberToMessageType(count, EngagementMessage, EngagementMessagePlural);
                }
                if (outcomeSettings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.DeliveryGroup))
                {
                    return NumberToMessageType(count, DeliveryMessage, DeliveryMessagePlural);
                }
                if (outcomeSettings.IsOnlyOutcomeGroupFilterEnabled(OutcomeFilter.StyleGuideGroup))
                {
                    return NumberToMessageType(count, StyleGuideMessage, StyleGuideMessagePlural);
                }
            }
            return DependencyProperty.UnsetValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Example: a count of 1 gives singleMessage, while 0, 2 or -1 give pluralMessage, so zero
        /// issues read as plural.
        /// </summary>
        private string NumberToMessageType(int count, string singleMessage , string pluralMessage)
        {
            return count == 1 ? singleMessage : pluralMessage;
        }
    }
}
