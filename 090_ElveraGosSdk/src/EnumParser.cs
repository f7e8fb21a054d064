/*
 * Turns a string into a value of enum T, or returns the given default when the string is null or
 * empty.
 */
using System;

namespace Elvera.Gos.Sdk
{
    public static class EnumParser
    {
        public static T Parse<T>(string? value, T defaultValue)
        {
            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }

            try
            {
                // Matching ignores case, so "red" finds Red; an unknown name, or a T that is not
                // an enum, throws into the catch and yields the default.
                return (T)Enum.Parse(typeof(T), value, true);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
