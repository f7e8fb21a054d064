using System;
using System.Collections.Generic;

namespace Elvera.Batteries.FSharp
{
    /// <summary>
    /// SkipWhile and TakeWhile over a running total of the items, such as the source length that
    /// edit operations cover.
    /// </summary>
    public static class ScanEx
    {
        /// <summary>
        /// Drops items while the total before them satisfies predicate, then yields the rest: with
        /// lengths [4, 3, 0] and total &lt; 4 the first item is dropped.
        /// </summary>
        public static IEnumerable<T> SkipWhile<T, TAcc>(this IEnumerable<T> source, TAcc seed, Func<TAcc, T, TAcc> accumulate, Func<TAcc, bool> predicate)
        {
            var total = seed;
            var skipping = true;
            foreach (var item in source)
            {
                if (skipping)
                {
                    if (predicate(total))
                    {
                        total = accumulate(total, item);
                        continue;
                    }
                    skipping = false;
                }
                yield return item;
            }
        }

        /// <summary>
        /// Yields items while the total including them satisfies predicate: with lengths [3, 0, 13]
        /// and total &lt;= 3 the last item is left out.
        /// </summary>
        public static IEnumerable<T> TakeWhile<T, TAcc>(this IEnumerable<T> source, TAcc seed, Func<TAcc, T, TAcc> accumulate, Func<TAcc, bool> predicate)
        {
            var total = seed;
            foreach (var item in source)
            {
                total = accumulate(total, item);
                if (!predicate(total))
                    yield break;
                yield return item;
            }
        }
    }
}
