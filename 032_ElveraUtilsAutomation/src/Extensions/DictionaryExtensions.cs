using System.Collections.Generic;

namespace Elvera.Utils.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// The value under key, or the type's default (null for a string) when the key is absent.
        /// </summary>
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.TryGetValue(key, out var value) ? value : default;
        }
    }
}
