using System;
using System.Globalization;
using System.Windows.Data;

namespace Elvera.AddIn.UI.View.Converters
{
    /// <summary>
    /// Converts a bool to one of two values, <see cref="True"/> or <see cref="False"/> (set by the
    /// subclass or in XAML), and such a value back to its bool.
    /// </summary>
    public class BooleanConverter<T> : IValueConverter
    {
        public BooleanConverter(T trueValue, T falseValue)
        {
            True = trueValue;
            False = falseValue;
        }

        public T True { get; set; }

        public T False { get; set; }

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is bool b && b ? True : False;

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is T t && Equals(t, True);
    }
}
