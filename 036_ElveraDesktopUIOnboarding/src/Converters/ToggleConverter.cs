/*
 * WPF multi-binding converter that pairs a string and a bool for a toggle control. Converting back
 * is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Elvera.Desktop.UI.Onboarding.Converters
{
    // Converts two values to one tuple.
    public class ToggleConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any count other than two, such as one bound value, gives an empty string with false
            // instead of indexing.
            if (values.Length != 2)
            {
                return new Tuple<string, bool>(string.Empty, false);
            }

            return new Tuple<string, bool>((string)values[0], (bool)values[1]);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
