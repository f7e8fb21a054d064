using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using LanguageExt;

namespace Elvera.Batteries
{
    public static class EnumerableEx
    {
        /// <summary>
        /// Both hold the same items as many times each, in any order.
        /// </summary>
        public static bool EqualsUnsorted<T>(this IEnumerable<T> source, IEnumerable<T> other)
        {
            var rest = other.ToList();
            foreach (var item in source)
            {
                var index = rest.FindIndex(x => EqualityComparer<T>.Default.Equals(x, item));
                if (index < 0)
                    return false;
                rest.RemoveAt(index);
            }
            return rest.Count == 0;
        }

        /// <summary>
        /// The least selected value; 0 for an empty source.
        /// </summary>
        public static int MinOrZero<T>(this IEnumerable<T> source, Func<T, int> selector)
        {
            return source.Select(selector).DefaultIfEmpty(0).Min();
        }

        /// <summary>
        /// The items whose key no earlier item has, in order.
        /// </summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var seen = new System.Collections.Generic.HashSet<TKey>();
            foreach (var item in source)
            {
                if (seen.Add(keySelector(item)))
                    yield return item;
            }
        }

        public static TValue GetOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
        {
            return dictionary.TryGetValue(key, out TValue value) ? value : defaultValue;
        }

        /// <summary>
        /// The head of the queue, left in place; None when the queue is empty.
        /// </summary>
        public static Option<T> TryPeek<T>(this ConcurrentQueue<T> queue)
        {
            return queue.TryPeek(out T item) ? Option<T>.Some(item) : Option<T>.None;
        }
    }
}
