/*
 * Builds a CollectionUpdates<TValue> holding a single kind of change. Each factory passes two
 * string-keyed dictionaries and a key set to the constructor, fills exactly one of the three and
 * leaves the other two empty. Callers choose the slot by picking ForAdding, ForUpdating or
 * ForRemoving.
 */
using System.Collections.Generic;
using System.Linq;

namespace Elvera.Utils.CollectionUpdateTracking
{
    public static class CollectionUpdates
    {
        public static CollectionUpdates<TValue> ForAdding<TValue>(string key, TValue value) =>
            new CollectionUpdates<TValue>(new Dictionary<string, TValue> { { key, value } }, new Dictionary<string, TValue>(), new HashSet<string>());

        public static CollectionUpdates<TValue> ForUpdating<TValue>(string key, TValue value) =>
            new CollectionUpdates<TValue>(new Dictionary<string, TValue>(), new Dictionary<string, TValue> { { key, value } }, new HashSet<string>());

        /// <summary>
        /// ToDictionary throws if keySelector returns the same key twice, e.g. two values that both
        /// map to "a", so the selected keys must be distinct.
        /// </summary>
        public static CollectionUpdates<TValue> ForUpdating<TValue>(IEnumerable<TValue> values, System.Func<TValue, string> keySelector) =>
            new CollectionUpdates<TValue>(new Dictionary<string, TValue>(), values.ToDictionary(keySelector), new HashSet<string>());

        public static CollectionUpdates<TValue> ForAdding<TValue>(IEnumerable<TValue> values, System.Func<TValue, string> keySelector) =>
            new CollectionUpdates<TValue>(values.ToDictionary(keySelector), new Dictionary<string, TValue>(), new HashSet<string>());

        public static CollectionUpdates<TValue> ForRemoving<TValue>(string key) =>
            new CollectionUpdates<TValue>(new Dictionary<string, TValue>(), new Dictionary<string, TValue>(), new HashSet<string> { key });
    }
}
