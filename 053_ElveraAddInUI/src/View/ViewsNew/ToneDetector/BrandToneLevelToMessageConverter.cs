/*
 * Maps a brand tone level to one of four message strings supplied through settable properties, for
 * use in a display binding; converting back throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Elvera.AddIn.Interfaces.ToneDetector;

namespace Elvera.AddIn.UI.View.ViewsNew.ToneDetector
{
    public class BrandToneLevelToMessageConverter : IValueConverter
    {
        /// <summary>
        /// Each message stays null until it is set, and an unset message gives the bound target
        /// null.
        /// </summary>
        public string NeutralToneMessage { get; set; }
        public string OnBrandToneMessage { get; set; }
        public string OffBrandLowToneMessage { get; set; }
        public string OffBrandHighToneMessage { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returning UnsetValue for null or other types makes WPF use the binding's fallback or
            // the property's default value rather than a message.
            if (!(value is BrandToneLevel))
                return DependencyProperty.UnsetValue;

            switch ((BrandToneLevel)value)
            {
                case BrandToneLevel.Neutral:
                    return NeutralToneMessage;
                case BrandToneLevel.OnBrand:
                    return OnBrandToneMessage;
                case BrandToneLevel.OffBrandLow:
                    return OffBrandLowToneMessage;
                case BrandToneLevel.OffBrandHigh:
                    return OffBrandHighToneMessage;
                // Any value outside the four named levels, such as an integer cast to the enum,
                // shows the neutral message.
                default:
                    return NeutralToneMessage;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
