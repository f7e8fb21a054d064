/*
 * Maps an IntensityValues binding value to one of two brushes for one-way binding: True when the
 * value is at or above the intensity passed as the converter parameter, False otherwise.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Elvera.AddIn.Interfaces.ToneDetector;

namespace Elvera.AddIn.UI.Resources.Controls
{
	public class IntensityToBrushConverter : IValueConverter
	{
		public Brush True { get; set; }

		public Brush False { get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Null, an unset value, or a value or parameter that is not an IntensityValues all
			// fall back to False; otherwise the enum members are compared by their underlying
			// numbers.
			if (value == null
				|| !(value is IntensityValues)
				|| !(parameter is IntensityValues)
				|| value == DependencyProperty.UnsetValue
				|| (IntensityValues) value < (IntensityValues) parameter)
			{
				return False;
			}

			return True;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
