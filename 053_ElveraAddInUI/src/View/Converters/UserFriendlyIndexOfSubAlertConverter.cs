/*
 * Shows the one-based position of a sub-alert within its list, for a two-value multi-binding: the
 * first value is the ISubAlert and the second the IReadOnlyList that holds it. A sub-alert at
 * index 2 shows as "3". A wrong value count, unset values, wrong types or a sub-alert not found in
 * the list give UnsetValue, and ConvertBack throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;

namespace Elvera.AddIn.UI.View.Converters
{
    public class UserFriendlyIndexOfSubAlertConverter : IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values == DependencyProperty.UnsetValue || values.Length != 2)
                return DependencyProperty.UnsetValue;

            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
                return DependencyProperty.UnsetValue;

            if (values[0] is ISubAlert subAlert && values[1] is IReadOnlyList<ISubAlert> list)
            {
                var index = list.ToList().IndexOf(subAlert);
                return index <= -1 ? DependencyProperty.UnsetValue : (index + 1).ToString();
            }

            return DependencyProperty.UnsetValue;
        }


        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException();
        }
    }
}
