/*
 * Picks a ProgressToMessageProvider's start, middle or near-end message from three multi-binding
 * inputs: minimum, slider value and provider. Wrong count, types or a NaN value yield an empty
 * string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Elvera.AddIn.UI.View.Converters
{
    public class ProgressToMessageConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 3)
                return string.Empty;

            if (!(values[0] is double) || 
                !(values[1] is double) ||
                !(values[2] is ProgressToMessageProvider) || double.IsNaN((double) values[1]))
                return string.Empty;

            var minSliderval = (double) values[0];
            var sliderval = ((double)values[1]);
            var progressData = (ProgressToMessageProvider)values[2];

            // The bands are fixed at 0.33 and 0.66 whatever the minimum, but a value at or below
            // the minimum always gets the start message. Minimum 0.5 with value 0.5 gives
            // StartMessage, and minimum 0 with value 0.5 gives MiddleMessage.
            if (sliderval <= minSliderval || sliderval < 0.33)
                return progressData.StartMessage;

            if (sliderval >= 0.33 && sliderval < 0.66)
                return progressData.MiddleMessage;

            if (sliderval >= 0.66)
                return progressData.NearEndMessage;

            return string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
