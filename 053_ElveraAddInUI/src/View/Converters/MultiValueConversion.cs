/*
 * Declares bool-driven converters that each pass a fixed pair of values to the BooleanConverter
 * base, plus a multi-value converter that picks a style from the operation mode and the
 * tone-detector flag.
 */
using LanguageExt;
using System;
using System.Windows;
using System.Windows.Data;

namespace Elvera.AddIn.UI.View.Converters
{
    public sealed class NegateBooleanConverter : BooleanConverter<bool>
    {
        public NegateBooleanConverter() : base(false, true) { }
    }

    public sealed class BoolToVisibilityConverter : BooleanConverter<Visibility>
    {
        public BoolToVisibilityConverter() : base(Visibility.Visible, Visibility.Collapsed) { }
    }

    public sealed class InverseBoolToVisibilityConverter : BooleanConverter<Visibility>
    {
        public InverseBoolToVisibilityConverter() : base(Visibility.Collapsed, Visibility.Visible) { }
    }

    public sealed class BoolToFontWeightConverter : BooleanConverter<FontWeight>
    {
        public BoolToFontWeightConverter() : base(FontWeights.Bold, FontWeights.Regular) { }
    }

    public sealed class BoolToStyleConverter : BooleanConverter<Style>
    {
        /// <summary>
        /// Both values are default here, which is null for Style; UntypedBoolConverter below does
        /// the same with object.
        /// </summary>
        public BoolToStyleConverter() : base(default, default) { }
    }

    public sealed class UntypedBoolConverter : BooleanConverter<object>
    {
        public UntypedBoolConverter() : base(default, default) { }
    }

    public sealed class BoolToMarginConverter : BooleanConverter<Thickness>
    {
        public BoolToMarginConverter() : base(new Thickness(0, 0, 0, 0), new Thickness(0, 0, 0, 0)) { }
    }

    /// <summary>
    /// Expects values[0] to be an OperationMode and values[1] a bool; fewer values, unset ones or
    /// wrongly typed ones fall back to OtherMode.
    /// </summary>
    public class OperationModeToStyleConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length < 2 || values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
            {
                return OtherMode;
            }

            if (!(values[0] is Interfaces.OperationMode mode) || !(values[1] is bool isToneDetectorEnabled))
            {
                return OtherMode;
            }

            // This test must come before the paid check, which Freemium also matches: Freemium
            // with the flag true gets FreemiumToneDetectorEnabled, while Freemium with false gets
            // PaidMode.
            if (mode == Interfaces.OperationMode.Freemium && isToneDetectorEnabled)
            {
                return FreemiumToneDetectorEnabled;
            }

            if (mode == Interfaces.OperationMode.Premium || mode == Interfaces.OperationMode.Freemium)
            {
                return PaidMode;
            }

            // Trial and TrialExpired share one style; any other mode reaches OtherMode.
            if (mode == Interfaces.OperationMode.Trial || mode == Interfaces.OperationMode.TrialExpired)
            {
                return TrialUser;
            }

            return OtherMode;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) => throw new NotImplementedException();

        /// <summary>
        /// The four styles are plain settable properties, so an unset one makes Convert return null
        /// for its case.
        /// </summary>
        public Style PaidMode { get; set; }

        public Style FreemiumToneDetectorEnabled { get; set; }

        public Style TrialUser { get; set; }

        public Style OtherMode { get; set; }
    }
}
