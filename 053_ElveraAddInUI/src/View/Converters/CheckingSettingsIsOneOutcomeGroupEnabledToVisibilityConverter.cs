/*
 * Shows an element only when the bound value is OutcomeSettings and
 * IsOnlyOutcomeGroupFilterEnabled holds for some entry of OutcomeFilter.Groups. Null,
 * spellchecking settings and any other value collapse it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Model.Checking;

namespace Elvera.AddIn.UI.View.Converters
{
    public class CheckingSettingsIsOneOutcomeGroupEnabledToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is ICheckingSettings settings) || !(settings is OutcomeSettings))
            {
                return System.Windows.Visibility.Collapsed;
            }

            var outcomeSettings = settings as OutcomeSettings;
            // Any stops at the first matching group, and an empty Groups sequence gives Collapsed.
            return OutcomeFilter.Groups
                .Any(filter => outcomeSettings.IsOnlyOutcomeGroupFilterEnabled(filter))
                ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
