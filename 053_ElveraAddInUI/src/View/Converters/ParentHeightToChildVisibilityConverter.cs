/*
 * Decides whether a child element still fits. It is shown when the parent height is below the last
 * child's position minus up to five element heights and an optional extra height from the
 * parameter. values[0] is the parent height, values[1] the position, and values[2] to values[6]
 * the heights. Each value is parsed from its text as a double. Expects at least two values, and
 * when either of the first two cannot be read the result is Visible.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Elvera.AddIn.UI.View.Converters
{
   public class ParentHeightToChildVisibilityConverter : IMultiValueConverter
   {
        private const int ChildrenElementsCount = 5;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] == null
                || values[0] == DependencyProperty.UnsetValue
                || !double.TryParse(values[0].ToString(), out double parentHeight)
                || values[1] == null
                || values[1] == DependencyProperty.UnsetValue
                || !double.TryParse(values[1].ToString(), out double lastChildPosition))
            {
                return System.Windows.Visibility.Visible;
            }

            var ignoredElementsHeight = new List<double>();
            // Stops at the first missing or unparsable height, so later values are ignored. For
            // example, if values[4] is unset, only values[2] and values[3] are subtracted.
            for (var i = 2; i < ChildrenElementsCount + 2; i++)
            {
                if (values.Length < i + 1 || values[i] == null 
                                          || values[i] == DependencyProperty.UnsetValue
                                          || !double.TryParse(values[i].ToString(), out double elementHeight))
                {
                    break;
                }

                ignoredElementsHeight.Add(elementHeight);
            }

            if (parameter != null
                && parameter != DependencyProperty.UnsetValue
                && double.TryParse(parameter.ToString(), out double additionalElementHeight))
            {
                ignoredElementsHeight.Add(additionalElementHeight);
            }

            var bottomFreeSpace = lastChildPosition;
            foreach (var height in ignoredElementsHeight)
            {
                bottomFreeSpace -= height;
            }
                    
            // Example: parent 300 and position 500 with heights 50 and 100 leave 350, and 300 <
            // 350 gives Visible. A parent of 360 gives Collapsed.
            return parentHeight < bottomFreeSpace? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

      public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
      {
         throw new NotImplementedException();
      }
   }
}
