/*
 * Converts between F# union cases without fields and their case names as strings for two-way
 * binding.
 */
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Reflection;
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Data;

namespace Elvera.AddIn.UI.View.Converters
{
    public class StringToUnionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null ? value.ToString() : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var valueString = value as string;
            if (valueString == null)
            {
                return null;
            }
            try
            {
                // The case name is matched case-insensitively, so "red" finds a case named Red,
                // and the case is built with no field values; any exception, such as First finding
                // no match, is swallowed and null is returned.
                return FSharpValue.MakeUnion(FSharpType.GetUnionCases(targetType, FSharpOption<BindingFlags>.None).First(ui => ui.Name.ToLowerInvariant() == valueString.ToLowerInvariant()), new object[] { }, FSharpOption<BindingFlags>.None);
            }
            catch
            {
            }

            return null;
        }
    }
}
