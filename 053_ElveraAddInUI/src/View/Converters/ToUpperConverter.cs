/*
 * Upper-cases a bound string using the current culture's rules; null and non-string values are
 * returned as they are, and ConvertBack returns Binding.DoNothing, so nothing is written back.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Elvera.AddIn.UI.View.Converters
{
    public class ToUpperConverter : MarkupConverter
    {
        protected override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var s = value as string;
            if (s == null) return value;

            return s.ToUpper();
        }
        protected override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
