/*
 * Returns the wrapper already stored for a key object, or creates and stores one, holding it only
 * while the key object lives.
 */
using System;
using System.Runtime.CompilerServices;

static class OfficeApiWrappersCache
{
    static readonly ConditionalWeakTable<object, object> _cache = new ConditionalWeakTable<object, object>();

    internal static TKey GetCachedOrCreateNewWrapper<TKey>(object key, Func<TKey> createWrapper)
    {
        if (_cache.TryGetValue(key, out var storedWrapper))
            return (TKey) storedWrapper;

        var newWrapper = createWrapper();
        _cache.Add(key, newWrapper);

        return newWrapper;
    }
}
