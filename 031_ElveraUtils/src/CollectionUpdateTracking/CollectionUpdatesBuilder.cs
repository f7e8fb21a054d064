/*
 * Records adds, updates and removals of string-keyed values into one pending CollectionUpdates.
 * Each change is folded into earlier ones, so a key lands in at most one of the added, updated or
 * removed sets. Every mutator creates the pending instance if needed, and Build hands it out and
 * clears it so later changes start afresh.
 */
using Elvera.Common.Logging;

namespace Elvera.Utils.CollectionUpdateTracking
{
    public sealed class CollectionUpdatesBuilder<TValue>
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<CollectionUpdatesBuilder<TValue>>();

        private CollectionUpdates<TValue>? _collectionUpdates;

        /// <summary>
        /// With no recorded changes this still returns a new empty instance, not the shared Empty.
        /// </summary>
        public CollectionUpdates<TValue> Build()
        {
            EnsureInitialized();
            
            var result = _collectionUpdates!;
            Reset();
            return result;
        }

        public void Add(string key, TValue value)
        {
            EnsureInitialized();

            // A key removed earlier and then added again counts as an update: Remove("a") followed
            // by Add("a", 1) leaves Updated {a: 1} and Removed empty.
            if (_collectionUpdates!._removed.Contains(key))
            {
                _collectionUpdates._updated[key] = value;
                _collectionUpdates._removed.Remove(key);
            }
            else if (_collectionUpdates._updated.ContainsKey(key))
            {
                _logger.Assert(false, "element already has an update");
                _collectionUpdates._updated[key] = value;
            }
            else
            {
                _collectionUpdates._added[key] = value;
            }
        }

        public void Update(string key, TValue value)
        {
            EnsureInitialized();
            
            // A key added in this batch stays in Added with the new value rather than becoming an
            // update.
            if (_collectionUpdates!._added.ContainsKey(key))
            {
                _collectionUpdates._added[key] = value;
            }
            else
            {
                _collectionUpdates._updated[key] = value;
                _collectionUpdates._removed.Remove(key);
            }
        }

        public void Remove(string key)
        {
            EnsureInitialized();
            
            // The removal is recorded even for a key that was only added in this batch.
            _collectionUpdates!._added.Remove(key);
            _collectionUpdates._updated.Remove(key);
            _collectionUpdates._removed.Add(key);
        }
        
        public void Merge(CollectionUpdates<TValue> other)
        {
            // Removals in other are applied last, so they win over any pending add or update of
            // the same key.
            foreach (var kv in other.Added)
            {
                Add(kv.Key, kv.Value);
            }
            foreach (var kv in other.Updated)
            {
                Update(kv.Key, kv.Value);
            }
            foreach (var k in other.Removed)
            {
                Remove(k);
            }
        }

        public void Reset()
        {
            _collectionUpdates = null;
        }

        private void EnsureInitialized()
        {
            if (_collectionUpdates is null)
            {
                _collectionUpdates = new CollectionUpdates<TValue>();
            }
        }
    }
}
