/*
 * Turns any non-null value into upper-case text. When the value is a DateTime and parameter is a
 * non-empty string, that string is used as its format first, so "MMM" yields the month
 * abbreviation in capitals; other values ignore the parameter. Null passes through, and
 * ConvertBack returns Binding.DoNothing.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Elvera.AddIn.UI.View.Converters
{
    public class ToStringFormatAndToUpperConverter : MarkupConverter
    {
        protected override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return value;

            if (parameter == null || parameter is string == false || string.IsNullOrEmpty(parameter as string))
                return value.ToString().ToUpper();

            var param = parameter as string;

            if (value is DateTime)
                return ((DateTime)value).ToString(param).ToUpper();

            return value.ToString().ToUpper();
        }

        protected override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
