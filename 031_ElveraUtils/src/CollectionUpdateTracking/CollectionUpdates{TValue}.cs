/*
 * Holds one batch of changes to a string-keyed collection: values added, values updated and keys
 * removed. Transform maps the values to another type, and Partition splits them by a predicate. In
 * both, the added and updated dictionaries are copied, while the results reuse this instance's
 * removed set itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elvera.Utils.CollectionUpdateTracking
{
    public sealed class CollectionUpdates<TValue>
    {
        public static readonly CollectionUpdates<TValue> Empty = new CollectionUpdates<TValue>();

        internal readonly Dictionary<string, TValue> _added;
        internal readonly Dictionary<string, TValue> _updated;
        internal readonly HashSet<string> _removed;

        public CollectionUpdates(): this(new Dictionary<string, TValue>(), new Dictionary<string, TValue>(), new HashSet<string>()) 
        {
        }

        internal CollectionUpdates(IDictionary<string, TValue> added, IDictionary<string, TValue> updated, HashSet<string> removed)
        {
            _added = new Dictionary<string, TValue>(added);
            _updated = new Dictionary<string, TValue>(updated);
            _removed = removed;
        }

        /// <summary>
        /// Count sums the three sets, and IsEmpty is true only when all three are empty.
        /// </summary>
        public int Count => _added.Count + _updated.Count + _removed.Count;
        public bool IsEmpty => Count == 0;
        public IReadOnlyDictionary<string, TValue> Added => _added;
        public IReadOnlyDictionary<string, TValue> Updated => _updated;
        public ISet<string> Removed => _removed;

        public CollectionUpdates<TOther> Transform<TOther>(Func<TValue, TOther> transform)
        {
            // transform runs eagerly, once per added and updated value.
            return new CollectionUpdates<TOther>(_added.ToDictionary(pair => pair.Key, pair => transform(pair.Value)),
                _updated.ToDictionary(pair => pair.Key, pair => transform(pair.Value)), _removed);
        }

        public (CollectionUpdates<TValue> satisfies, CollectionUpdates<TValue> other) Partition(Func<TValue, bool> predicate)
        {
            // Each side gets the whole removed set, since removals carry no value for the
            // predicate to test.
            var (addedThat, addedOther) = _added.Partition(kv => predicate(kv.Value));
            var (updatedThat, updatedOther) = _updated.Partition(kv => predicate(kv.Value));

            return (
                new CollectionUpdates<TValue>(addedThat.ToDictionary(), updatedThat.ToDictionary(), _removed),
                new CollectionUpdates<TValue>(addedOther.ToDictionary(), updatedOther.ToDictionary(), _removed));
        }

        /// <summary>
        /// Keeps only the adds and updates whose value satisfies predicate, and keeps every
        /// removal.
        /// </summary>
        public CollectionUpdates<TValue> Where(Func<TValue, bool> predicate)
        {
            return Partition(predicate).satisfies;
        }
    }
}
