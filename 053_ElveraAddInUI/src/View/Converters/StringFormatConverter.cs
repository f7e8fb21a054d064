/*
 * Formats text for a multi-binding: the first bound value is the composite format and the rest
 * fill its placeholders, so "{0} of {1}" with 2 and 5 gives "2 of 5". An empty array, any unset
 * value or a non-string first value returns UnsetValue, and ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Elvera.AddIn.UI.View.Converters
{
    public class StringFormatConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values == DependencyProperty.UnsetValue || values.Length == 0) 
                return DependencyProperty.UnsetValue;

            if (values.Any(v => v == DependencyProperty.UnsetValue))
                return DependencyProperty.UnsetValue;

            if (values[0] is string format)
                return string.Format(format, values.Skip(1).ToArray());

            return DependencyProperty.UnsetValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException();
        }
    }
}
