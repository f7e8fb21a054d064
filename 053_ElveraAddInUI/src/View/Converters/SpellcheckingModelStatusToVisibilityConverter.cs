/*
 * Shows an element only when the bound StatusViewModel's model state equals Status, or differs
 * from it when Inverse is set; otherwise the element is collapsed. A null ModelState counts as the
 * enum's default value. The bound value is cast to StatusViewModel, and ConvertBack throws.
 */
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.UI.ViewModel;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Elvera.AddIn.UI.View.Converters
{
    public class SpellcheckingModelStatusToVisibilityConverter : IValueConverter
    {
        public SpellcheckingModelState Status { get; set; }
        public bool Inverse { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var status = ((StatusViewModel) value).ModelState.GetValueOrDefault();
            bool condition = Inverse ? !status.Equals(Status) : status.Equals(Status);
            return condition ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
