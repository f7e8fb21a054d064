using System;

namespace Elvera.AddIn.Utils
{
    public static class StringHelper
    {
        /// <summary>Whether <paramref name="value"/> occurs in <paramref name="text"/>, compared as given (false for null text).</summary>
        public static bool Contains(string text, string value, StringComparison comparison)
        {
            return text != null && text.IndexOf(value, comparison) >= 0;
        }
    }
}
