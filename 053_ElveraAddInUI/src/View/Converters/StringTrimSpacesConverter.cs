/*
 * Trims leading and trailing white space from strings in both binding directions, passing
 * non-string values, including null, through unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Elvera.AddIn.UI.View.Converters
{
    public class StringTrimSpacesConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var valueStr = value as string;
            // Trim removes all Unicode white space, not only spaces.
            return valueStr == null ? value : valueStr.Trim();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var valueStr = value as string;
            return valueStr == null ? value : valueStr.Trim();
        }
    }
}
