using System;
using System.Collections.Generic;
using System.Linq;

namespace Elvera.Utils.CollectionUpdateTracking
{
    internal static class EnumerableExtensions
    {
        /// <summary>
        /// Splits the items in one pass: those the predicate accepts, then the rest, each in the
        /// source's order.
        /// </summary>
        public static (List<T> that, List<T> other) Partition<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            var that = new List<T>();
            var other = new List<T>();
            foreach (var item in source)
            {
                (predicate(item) ? that : other).Add(item);
            }

            return (that, other);
        }

        public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source) =>
            source.ToDictionary(pair => pair.Key, pair => pair.Value);
    }
}
