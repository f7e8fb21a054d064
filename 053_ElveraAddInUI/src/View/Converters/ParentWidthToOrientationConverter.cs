/*
 * Chooses a vertical layout when the parent is narrower than the combined widths of the button
 * areas, and horizontal otherwise.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;

namespace Elvera.AddIn.UI.View.Converters
{
    public class ParentWidthToOrientationConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            values.Iter(value => { });

            // Every value must be a boxed double; for example, parent 300 against 120+200=320
            // gives Vertical, and equal widths give Horizontal.
            var parentWidth = (double)values[0];
            var buttonAreaWidth = values.Skip(1).Sum(v => (double)v);
            return parentWidth < buttonAreaWidth ? Orientation.Vertical : Orientation.Horizontal;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new InvalidOperationException();
    }
}
