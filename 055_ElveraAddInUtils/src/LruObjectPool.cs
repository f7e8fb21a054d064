/*
 * Keeps items in a MemoryCache keyed by a rising counter and hands them back last-in, first-out.
 * An item that goes unaccessed for the sliding expiration time is dropped by the cache.
 */
using System;
using System.Runtime.Caching;
using LanguageExt;

namespace Elvera.AddIn.Utils
{
    public class LruObjectPool<T> : IObjectPool<T> where T : class
    {
        readonly MemoryCache cache = new MemoryCache("LruObjectPool");
        readonly CacheItemPolicy policy;

        /// <summary>
        /// This counter holds the key of the newest item. Add pre-increments it, and TakeOne
        /// decrements it after a hit; for example, adding A and B gives keys "1" and "2", and
        /// TakeOne returns B and leaves top at 1.
        /// </summary>
        long top;

        public LruObjectPool(TimeSpan expiration)
        {
            policy = new CacheItemPolicy
            {
                SlidingExpiration = expiration
            };
        }
        
        public void Add(T item)
        {
            var cacheItem = new CacheItem((++top).ToString(), item);
            cache.Add(cacheItem, policy);
        }

        public Option<T> TakeOne()
        {
            var key = top.ToString();
            
            // Remove returns null for a missing or expired key, so the pattern fails in that case.
            if (cache.Remove(key) is T result)
            {
                top--;

                return result;
            }
            
            // On a miss the counter resets to zero, and the next Add uses key "1" again.
            top = 0;

            return Option<T>.None;
        }

        public void Clear()
        {
            Option<T> item;
            do
            {
                item = TakeOne();
            }
            while (item.IsSome);
        }
    }
}
