/*
 * Adds a LINQ-style extension that drops the trailing run of elements matching a predicate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elvera.AddIn.UI.UtilsUI
{
    public static class EnumerableExt
    {
        public static IEnumerable<T> TrimEndWhile<T>(this IEnumerable<T> enumerable, Func<T, bool> predicate)
        {
            // Buffers the whole sequence, so [0,1,0,0] with x == 0 yields [0,1].
            return enumerable.Reverse().SkipWhile(predicate).Reverse();
        }
    }
}
