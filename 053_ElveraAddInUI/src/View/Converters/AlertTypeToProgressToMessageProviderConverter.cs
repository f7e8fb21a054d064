/*
 * Maps an AlertType value to one of three settable ProgressToMessageProvider instances, for
 * one-way bindings. Readability and SentenceVariety each return their own provider. Any other
 * alert type, and any input that is not an AlertType, such as null, returns Default.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.UI.Resources;

namespace Elvera.AddIn.UI.View.Converters
{
    public class AlertTypeToProgressToMessageProviderConverter : IValueConverter
    {
        public ProgressToMessageProvider Readability { get; set; }
        public ProgressToMessageProvider SentenceVariety { get; set; }
        /// <summary>
        /// Only Default is created up front, so the fallback always has a provider while the other
        /// two stay null until assigned.
        /// </summary>
        public ProgressToMessageProvider Default { get; set; } = new ProgressToMessageProvider();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is AlertType))
                return Default;

            AlertType parsedValue = (AlertType) value;

            if (parsedValue == AlertType.Readability)
                return Readability;

            if (parsedValue == AlertType.SentenceVariety)
                return SentenceVariety;

            return Default;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
