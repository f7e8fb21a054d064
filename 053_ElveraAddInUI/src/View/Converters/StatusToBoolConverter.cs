/*
 * Turns a status view model's nullable model state into a bool that is true only when the state
 * equals TrueForState.
 */
using Elvera.AddIn.Interfaces;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Elvera.AddIn.UI.View.Converters
{
    public class StatusToBoolConverter : IValueConverter
    {
        public SpellcheckingModelState TrueForState { get; set; }

        public SpellcheckingModelState FalseForState { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-status values, UnsetValue and a null ModelState all give false.
            if (!(value is IStatusViewModel statusVm) || value == DependencyProperty.UnsetValue || statusVm.ModelState is null)
            {
                return false;
            }

            var state = statusVm.ModelState.Value;

            // TrueForState is checked first, so it wins when both properties hold the same state;
            // any other state yields false.
            return state == TrueForState ? true
                : state == FalseForState ? false
                : false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => null;
    }
}
