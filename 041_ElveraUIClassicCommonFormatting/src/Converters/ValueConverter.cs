using System;
using System.Globalization;
using System.Windows.Data;

namespace Elvera.UI.Classic.Common.Converters {
    /// <summary>
    /// A typed IValueConverter: a value of another type converts as default(TSource).
    /// </summary>
    public abstract class ValueConverter<TSource, TTarget> : IValueConverter {
        public abstract TTarget Convert(TSource value, Type targetType, object parameter, CultureInfo culture);

        public abstract TSource ConvertBack(TTarget value, Type targetType, object parameter, CultureInfo culture);

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            Convert(value is TSource source ? source : default, targetType, parameter, culture);

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            ConvertBack(value is TTarget target ? target : default, targetType, parameter, culture);
    }
}
