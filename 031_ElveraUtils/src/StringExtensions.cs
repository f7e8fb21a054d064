using System.Collections.Generic;

namespace Elvera.Utils
{
    public static class StringExtensions
    {
        /// <summary>
        /// The items joined into one string, separated by separator; an empty sequence gives "".
        /// </summary>
        public static string Joined(this IEnumerable<string> items, string separator) => string.Join(separator, items);
    }
}
