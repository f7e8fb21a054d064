/*
 * Turns an IntensityValues binding value into its localized tooltip text from the resource
 * strings; the conversion is one-way, so ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Elvera.AddIn.Interfaces.ToneDetector;
using Elvera.AddIn.UI.Resources.Properties;

namespace Elvera.AddIn.UI.Resources.Controls
{
	public class IntensityToTooltipTextConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Anything that is not an IntensityValues, null included, yields an empty string
			// rather than null, so the tooltip gets no text.
			if (!(value is IntensityValues))
			{
				return string.Empty;
			}

			switch ((IntensityValues) value)
			{
				case IntensityValues.VeryLow:
					return Properties.Resources.ToneIntensity_VeryLow;
				case IntensityValues.Low:
					return Properties.Resources.ToneIntensity_Low;
				case IntensityValues.Moderate:
					return Properties.Resources.ToneIntensity_Moderate;
				case IntensityValues.High:
					return Properties.Resources.ToneIntensity_High;
				case IntensityValues.VeryHigh:
					return Properties.Resources.ToneIntensity_VeryHigh;
				// A number cast into the enum that matches no named member lands here and also
				// gets an empty string.
				default:
					return string.Empty;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
