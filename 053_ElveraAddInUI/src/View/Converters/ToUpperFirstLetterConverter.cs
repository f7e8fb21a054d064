/*
 * Capitalises only the first character of a string and leaves the rest as is, so "hello world"
 * becomes "Hello world". Null, empty or non-string values pass through, and ConvertBack returns
 * Binding.DoNothing.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Elvera.AddIn.UI.View.Converters
{
    public class ToUpperFirstLetterConverter : MarkupConverter
    {
        protected override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var s = value as string;
            if (string.IsNullOrEmpty(s)) return value;

            return string.Concat(char.ToUpper(s[0]), s.Substring(1));
        }
        protected override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
