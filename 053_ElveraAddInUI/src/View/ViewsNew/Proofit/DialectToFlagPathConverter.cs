/*
 * Appends a fixed suffix to a bound string to build a resource key, so "A" becomes
 * "AEnglishDialectFlagIcon"; non-string values give an empty string, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Elvera.AddIn.UI.View.ViewsNew.Proofit
{
    public class DialectToFlagPathConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string displayName))
                return string.Empty;

            const string DialectIconNameSuffix = "EnglishDialectFlagIcon";
            return $"{displayName}" + DialectIconNameSuffix;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
