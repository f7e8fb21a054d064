/*
 * Folds the values of a multi-binding into one value of type T with a pairwise function, starting
 * from a seed. The And and Or converters supply the function and the seed. If any input is
 * DependencyProperty.UnsetValue, the result is UnsetValue, so the binding falls back instead of
 * attempting the cast.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Elvera.AddIn.UI.View.Converters
{
    public class OperationMultiConverter<T>: IMultiValueConverter
    {
        private readonly T defaultValue;
        private readonly Func<T, T, T> aggregateFn;

        public OperationMultiConverter(Func<T, T, T> aggregateFn, T defaultValue = default(T))
        {
            this.defaultValue = defaultValue;
            this.aggregateFn = aggregateFn;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // In a strange case where XAML for some reason does not have enough grace to unbind dependency property before calling converter.
            if (values.Any(v => v.Equals(DependencyProperty.UnsetValue)))
            {
                return DependencyProperty.UnsetValue;
            }
            // Each value must be a non-null T. Equals is called on every value above, and Cast
            // fails during Aggregate for a value of another type.
            var enumerable = values.Cast<T>();
            return enumerable.Aggregate(defaultValue, aggregateFn);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
