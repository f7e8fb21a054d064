/*
 * Keeps alerts ordered by their unit's position, and within a unit by position among that unit's
 * alerts. The list is paired with a dictionary from alert Id to list index, so IndexOf, GetNext
 * and GetPrevious avoid a scan. Each insert and remove here updates the dictionary first and then
 * the list, shifting the stored index of every item that moves. Public methods lock on the
 * instance; Monitor locks are re-entrant, so the nested calls between Insert, Add and the removal
 * methods do not block themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvera.AddIn.Interfaces;
using Elvera.Logging;

namespace Elvera.AddIn.Model.SortedAlertCollections
{
    public class SortedAlertCollectionImproved: SortedAlertCollection
    {
        /// <summary>
        /// Maps alert Id to its current list index. It stays aligned with the list only while
        /// changes go through this class's own Add, Insert, Remove, RemoveAt, RemoveFirst,
        /// RemoveLast and Clear, each of which adjusts it.
        /// </summary>
        private readonly Dictionary<long, int> _indexCache = new Dictionary<long, int>();
        private readonly ILoggerEx _log = Logging.GetLogger<SortedAlertCollectionImproved>();

        public SortedAlertCollectionImproved() { }

        /// <summary>
        /// Initializes a new instance of the SortedAlertCollectionImproved class that contains
        /// elements copied from the specified list.
        /// </summary>
        /// <param name="list">The list whose elements are copied to the SortedAlertCollectionImproved.</param>
        /// <exception cref="T:System.ArgumentNullException">The list parameter cannot be null.</exception>
        public SortedAlertCollectionImproved(List<IAlert> list)
            : base(list)
        {
            InitIndexCache(list);
        }

        /// <summary>
        /// Initializes a new instance of the SortedAlertCollectionImproved class that contains
        /// elements copied from the specified collection.
        /// </summary>
        /// <param name="collection">The collection whose elements are copied to the SortedAlertCollectionImproved.</param>
        /// <exception cref="T:System.ArgumentNullException">The collection parameter cannot be null.</exception>
        public SortedAlertCollectionImproved(IEnumerable<IAlert> collection)
            : base(collection)
        {
            InitIndexCache(collection);
        }

        private void InitIndexCache(IEnumerable<IAlert> collection)
        {
            var i = 0;
            foreach (var alert in collection)
            {
                // Duplicate Ids keep their first position: Ids [7, 3, 7] give {7: 0, 3: 1}, while
                // the list still holds all three items.
                if (!_indexCache.ContainsKey(alert.Id)) _indexCache.Add(alert.Id, i);
                ++i;
            }
        }

        public override int IndexOf(IAlert alert)
        {
            if (alert == null) 
                return -1;
            try
            {
                int index;
                // The lookup is by Id, so a different object carrying a held Id returns that held
                // alert's index.
                if (!_indexCache.TryGetValue(alert.Id, out index))
                    return -1;
                return index;
            }
            catch (Exception e)
            {
                _log.ErrorException("Can't find index of alert", e);
            }
            return -1;
        }

        public override void Add(IAlert alert)
        {
            lock (this)
            {
                try
                {
                    // The new item's index is the count before adding, for example 3 for a list of
                    // three. A duplicate Id makes Dictionary.Add throw before base.Add runs, so
                    // the exception is logged and neither the list nor the cache changes.
                    var id = this.Count;
                    _indexCache.Add(alert.Id, id);
                    base.Add(alert);
                }
                catch (Exception e)
                {
                    _log.ErrorException("Can't add alert", e);
                }
            }
        }

        public void AddFirst(IAlert newAlert)
        {
            lock (this)
            {
                Insert(0, newAlert);
            }
        }

        public void Insert(int index, IAlert alert)
        {
            lock (this)
            {
                try
                {
                    // The cache is updated before base.Insert, while this[i] still names the items
                    // that will move one place right. Example: [A, B, C] cached as {A:0, B:1,
                    // C:2}; inserting D at 1 gives D:1, B:2, C:3, which matches the list [A, D, B,
                    // C]. A duplicate Id throws here before any shift.
                    _indexCache.Add(alert.Id, index);
                    for (int i = index; i < this.Count; i++)
                    {
                        var ind = _indexCache[this[i].Id];
                        _indexCache[this[i].Id] = ind + 1;
                    }
                    base.Insert(index, alert);
                }
                catch (Exception e)
                {
                    _log.ErrorException("Can't insert alert at index " + index, e);
                }
            }
        }

        public override void Insert(IAlert newAlert)
        {
            lock (this)
            {
                try
                {
                    // Alerts that are not XAlert have no unit to order by, so they fall through to
                    // Add at the end.
                    var xNewAlert = newAlert as XAlert;
                    if (xNewAlert != null)
                    {
                        var unitIndex = xNewAlert.Unit.Units.IndexOf(xNewAlert.Unit);
                        // The first held alert from the same unit hands off to InsertInSameUnit.
                        // Failing that, the first held alert from a unit later in Units marks the
                        // insertion point. If neither appears, the alert is appended.
                        for (var index = 0; index < Count; index++)
                        {
                            // Held items that are not XAlert carry no unit and are skipped.
                            var curAlert = this[index] as XAlert;
                            if (curAlert == null)
                                continue;
                            //if both alerts in same unit
                            if (curAlert.Unit == xNewAlert.Unit)
                            {
                                InsertInSameUnit(xNewAlert, index);
                                return;
                            }
                            //if current alert unit not same but has greater index
                            if (unitIndex < xNewAlert.Unit.Units.IndexOf(curAlert.Unit))
                            {
                                Insert(index, newAlert);
                                return;
                            }
                        }
                    }
                    Add(newAlert);
                }
                catch (Exception e)
                {
                    _log.ErrorException("Can't insert alert", e);
                }
            }
        }

        public override void Insert(IAlert newAlert, SortedAlertCollection referenceCollection)
        {
            lock (this)
            {
                // Both locks are held so that neither list changes during the scan.
                lock (referenceCollection)
                {
                    try
                    {
                        // The new alert goes before the first held item that comes later in the
                        // reference collection. Example: reference [A, B, C, D], this [A, D], new
                        // C at reference index 2: A gives 0 and D gives 3, which is greater than
                        // 2, so C is inserted at 1. Items missing from the reference give -1 and
                        // never count as later.
                        var newAlertRefIndex = referenceCollection.IndexOf(newAlert);
                        for (int i = 0; i < Count; ++i)
                        {
                            if (referenceCollection.IndexOf(this[i]) > newAlertRefIndex)
                            {
                                Insert(i, newAlert);
                                return;
                            }
                        }
                        Add(newAlert);
                    }
                    catch (Exception e)
                    {
                        _log.ErrorException("Can't insert alert using referenced collection", e);
                    }
                }
            }
        }

        private void InsertInSameUnit(XAlert newAlert, int startIndex)
        {
            // Walks the unit's alerts in unit order up to the new alert. It advances startIndex
            // past each one that is not ignored or is already held, and stops counting after a
            // counted alert that starts beyond the new one. Example: a start of 4 with two counted
            // alerts before the new one gives 6.
            foreach (var alert in newAlert.Unit.Alerts)
            {
                if (alert == newAlert)
                    break;
                if (!alert.IsIgnored || Contains(alert))
                {
                    startIndex++;
                    if (alert.Start > newAlert.Start)
                        break;
                }
            }
            // A position at or past the end goes through Add, since base.Insert accepts only 0 to
            // Count.
            if (startIndex >= Count)
            {
                Add(newAlert);
                return;
            }
            Insert(startIndex, newAlert);
        }

        public override IAlert GetPrevious(IAlert alert)
        {
            lock (this)
            {
                var index = IndexOf(alert);
                // An unknown alert gives -1 and the first alert gives 0, and both return null.
                return index > 0 ? this[index - 1] : null;
            }
        }

        public override IAlert GetNext(IAlert alert)
        {
            lock (this)
            {
                var index = IndexOf(alert);
                // An unknown alert gives -1, so a non-empty collection returns its first item. An
                // empty collection, or the last item, returns null.
                return index < Count - 1 ? this[index + 1] : null;
            }
        }

        /// <summary>
        /// Removes the first occurrence of the specific object from the collection.
        /// Also removes a corresponding pair from indexCache.
        /// </summary>
        /// <param name="alert">Object to remove</param>
        public override bool Remove(IAlert alert)
        {
            lock (this)
            {
                try
                {
                    // An Id missing from the cache returns false without touching the list.
                    // Otherwise the cache is shifted while the item is still in place, and then
                    // the list removes its first Equals match.
                    if (!RemoveFromIndexCache(alert)) return false;
                    return base.Remove(alert);
                }
                catch (Exception e)
                {
                    _log.ErrorException("Can't remove alert", e);
                }
                return false;
            }
        }

        public override void Remove(Predicate<IAlert> filter)
        {
            lock (this)
            {
                try
                {
                    // Iterates from the end so that removing index i leaves the indices still to
                    // visit unchanged. The call below is this class's RemoveAt, so the cache
                    // follows each removal.
                    for (var i = Count - 1; i >= 0; i--)
                    {
                        if (!filter(this[i]))
                        {
                            RemoveAt(i);
                        }
                    }
                }
                catch (Exception e)
                {
                    _log.ErrorException("Can't remove alert by filter", e);
                }
            }
        }

        /// <summary>
        /// Removes an item at the specified index from the collection
        /// </summary>
        public void RemoveAt(int index)
        {
            lock (this)
            {
                // Indices past the end are ignored. A negative index throws from the indexer in
                // RemoveFromIndexCache, outside any catch.
                if (index > Count - 1) return;
                RemoveFromIndexCache(index);
                base.RemoveAt(index);
            }
        }

        private void RemoveFromIndexCache(int index)
        {
            // Must run before base.RemoveAt, because it reads the items after index at their old
            // positions and lowers each cached index by one. Example: {A:0, D:1, B:2}, removing
            // index 1, leaves {A:0, B:1}.
            var newAlert = this[index];
            _indexCache.Remove(newAlert.Id);
            for (var i = index + 1; i < Count; i++)
            {
                var ind = _indexCache[this[i].Id];
                _indexCache[this[i].Id] = --ind;
            }
        }

        private bool RemoveFromIndexCache(IAlert newAlert)
        {
            int index;
            // Same shift as the index overload, but located by Id; false means the Id is not
            // cached.
            if (!_indexCache.TryGetValue(newAlert.Id, out index)) return false;
            _indexCache.Remove(newAlert.Id);
            for (var i = index + 1; i < Count; i++)
            {
                var ind = _indexCache[this[i].Id];
                _indexCache[this[i].Id] = --ind;
            }
            return true;
        }

        /// <summary>
        /// Removes the first item in the collection
        /// </summary>
        public void RemoveFirst()
        {
            lock (this)
            {
                if (Count == 0) return;
                RemoveFromIndexCache(0);
                base.RemoveAt(0);
            }
        }

        /// <summary>
        /// Removes the last item in the collection
        /// </summary>
        public void RemoveLast()
        {
            lock (this)
            {
                if (Count == 0) return;
                var index = Count - 1;
                RemoveFromIndexCache(index);
                base.RemoveAt(index);
            }
        }

        public void Clear()
        {
            lock (this)
            {
                _indexCache.Clear();
                base.Clear();
            }
        }
    }
}
