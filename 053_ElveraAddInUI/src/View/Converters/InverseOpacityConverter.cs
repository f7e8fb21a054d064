/*
 * Converts a double opacity to one minus its value, e.g. 0.25 to 0.75; anything that isn't a
 * double yields 0.0, and ConvertBack always returns 0.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Elvera.AddIn.UI.View.Converters
{
    public class InverseOpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && value is double && value != DependencyProperty.UnsetValue ? 1 - (double) value : 0.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return 0;
        }
    }
}
