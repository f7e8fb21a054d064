/*
 * Parses an enum name case-insensitively and returns the default for null, empty or unknown text.
 * Numeric strings such as "7" parse even if no member has that value.
 */
using System;

namespace Elvera.Desktop.WebView.Move.Utils
{
    public static class EnumParser
    {
        public static T Parse<T>(string value, T defaultValue)
        {
            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }

            try
            {
                return (T)Enum.Parse(typeof(T), value, true);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
