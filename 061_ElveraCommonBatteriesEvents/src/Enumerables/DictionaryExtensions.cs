using System.Collections.Generic;
using System.Linq;

namespace Elvera.Common.Batteries.Enumerables
{
    public static class DictionaryExtensions
    {
        public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> pairs) =>
            pairs.ToDictionary(pair => pair.Key, pair => pair.Value);

        /// <summary>
        /// A copy of the dictionary with the key set to the value; the dictionary itself is left
        /// as it is.
        /// </summary>
        public static IReadOnlyDictionary<TKey, TValue> Add<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            var copy = dictionary.ToDictionary();
            copy[key] = value;
            return copy;
        }
    }
}
