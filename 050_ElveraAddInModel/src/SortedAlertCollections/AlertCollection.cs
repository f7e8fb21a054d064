/*
 * Keeps multirange alerts in an observable list ordered by an integer key, which by default is
 * each alert's tag start. Inserts find their slot by binary search. A side dictionary from LocalId
 * to list index is kept in step on insert and remove, which gives index lookups without scanning.
 * Each public operation locks the instance, and because the lock is re-entrant, the helpers and
 * Count() can lock again from inside. Insert, remove and index lookup catch and log exceptions;
 * those that return a value then give false or -1.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.AddIn.Interfaces.SortedAlertCollections;
using Elvera.Logging;

namespace Elvera.AddIn.Model.SortedAlertCollections {
    public class AlertCollection : ObservableCollection<IMultirangeAlert>, IAlertCollection {
        private readonly ILoggerEx log = Logging.Logging.GetLogger<AlertCollection>();
        private readonly Func<IMultirangeAlert, int> sortingValueSelector;
        /// <summary>
        /// Maps each alert's LocalId to its current list index. The insert and remove paths here
        /// shift the entries after the change point, so the map keeps matching the list positions.
        /// </summary>
        private readonly Dictionary<long, int> indexCache = new Dictionary<long, int>();

        public AlertCollection(Func<IMultirangeAlert, int> sortingValueSelectorInput = null) {
            int DefaultValueSelector(IMultirangeAlert ma) => ma.Context.TagStart;

            this.sortingValueSelector = sortingValueSelectorInput ?? DefaultValueSelector;
        }

        /// <summary>
        /// Alerts are added one by one through the sorted insert, so initList need not be ordered.
        /// </summary>
        public AlertCollection(IEnumerable<IMultirangeAlert> initList, Func<IMultirangeAlert, int> sortingValueSelectorInput = null)
            : this(sortingValueSelectorInput) {
            initList.ToList().ForEach(this.InsertMultirangeAlert);
        }

        public void InsertAlert(IAlert alert) {
            foreach (var ma in alert.GetAllMultirangeAlerts()) {
                this.InsertMultirangeAlert(ma);
            }
        }

        public void RemoveAlert(IAlert alert) {
            foreach (var ma in alert.GetAllMultirangeAlerts()) {
                this.RemoveMultirangeAlert(ma);
            }
        }

        /// <summary>
        /// Places the alert after every alert with a smaller or equal key, then steps back past
        /// neighbours that have the same key and a parent priority that compares greater. For keys
        /// [3, 5, 5, 7] and a new key of 5, FindLastIndex gives 3. If the alert at index 2 has a
        /// greater priority, the slot becomes 2, and the walk goes on to 1 only if that alert's
        /// priority is also greater.
        /// </summary>
        public void InsertMultirangeAlert(IMultirangeAlert ma) {
            int FindIndexAfterSameValue(int index) {
                while (IsOnSamePlaceAsAlertWithLowerPriority(index))
                    --index;
                return index;
            }

            bool IsOnSamePlaceAsAlertWithLowerPriority(int index) {
                // At index 0 there is no neighbour, so the walk ends at the front of the list.
                var alertOnPreviousIndex = index == 0 ? null : this[index - 1];
                return alertOnPreviousIndex != null &&
                       this.sortingValueSelector(alertOnPreviousIndex) == this.sortingValueSelector(ma) &&
                       alertOnPreviousIndex.ParentAlert.AlertPriority.CompareTo(ma.ParentAlert.AlertPriority) > 0;
            }

            lock (this) {
                try {
                    var lastIndexOfSimilarPosition = this.FindLastIndex(this.sortingValueSelector(ma));
                    var indexOfAlertWithLowerPriority = FindIndexAfterSameValue(lastIndexOfSimilarPosition);
                    this.InsertMultirangeAlert(indexOfAlertWithLowerPriority, ma);
                }
                catch (Exception exception) {
                    this.log.ErrorException("Can't insert alert", exception);
                }
            }
        }

        public bool RemoveMultirangeAlert(IMultirangeAlert ma) {
            lock (this) {
                try {
                    // The cache is updated first. An alert unknown to the cache is treated as
                    // absent, and the list is left untouched.
                    if (!this.RemoveFromIndexCache(ma))
                        return false;
                    return base.Remove(ma);
                }
                catch (Exception exception) {
                    this.log.ErrorException($"Can't remove multirangeAlert '{ma}'", exception);
                }
            }

            return false;
        }

        /// <summary>
        /// Removes every alert that fails checkToStay. The candidates are copied to a list first,
        /// so removals don't change the sequence being enumerated. All stops at the first removal
        /// that returns false and leaves any later candidates in place. It yields true when there
        /// is nothing to remove.
        /// </summary>
        public bool CleanUpMultirangeAlerts(Predicate<IMultirangeAlert> checkToStay) {
            lock (this) {
                try {
                    var staleAlerts = this.Where(ma => !checkToStay(ma)).ToList();

                    return staleAlerts.All(this.RemoveMultirangeAlert);
                }
                catch (Exception exception) {
                    this.log.ErrorException("Can't remove multirangeAlerts by checkToStay", exception);
                }
            }

            return false;
        }

        /// <summary>
        /// A predicate that keeps nothing marks every alert as stale.
        /// </summary>
        public bool RemoveAll() {
            return this.CleanUpMultirangeAlerts(ma => false);
        }

        public int IndexOfMultirangeAlert(IMultirangeAlert ma) {
            if (ma == null)
                return -1;
            lock (this) {
                try {
                    int index;
                    // Answers from the LocalId cache without scanning the list; an id missing from
                    // the cache gives -1.
                    return !this.indexCache.TryGetValue(ma.LocalId, out index) ? -1 : index;
                }
                catch (Exception exception) {
                    this.log.ErrorException("Can't find index of alert", exception);
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the first index whose key is at least position, or Count when every key is
        /// smaller.
        /// </summary>
        public int IndexByPosition(int position) {
            lock (this) {
                return this.FindFirstIndex(position);
            }
        }

        public int Count() {
            lock (this) {
                return base.Count;
            }
        }

        public ObservableCollection<IMultirangeAlert> AsObservableCollection() {
            return this;
        }

        /// <summary>
        /// Records the new alert at index, then raises by one the cached index of each alert at
        /// index or later. Only after that is the alert inserted into the list, so the loop still
        /// walks the old positions.
        /// </summary>
        private void InsertMultirangeAlert(int index, IMultirangeAlert alert) {
            try {
                // Dictionary.Add throws on a duplicate LocalId before anything moves, so the alert
                // isn't added. The error is logged.
                this.indexCache.Add(alert.LocalId, index);

                for (var i = index; i < this.Count(); i++) {
                    var indx = this.indexCache[this[i].LocalId];
                    this.indexCache[this[i].LocalId] = indx + 1;
                }

                base.Insert(index, alert);
            }
            catch (Exception e) {
                this.log.ErrorException($"Can't insert alert at index {index}", e);
            }
        }

        /// <summary>
        /// Lower bound: returns the first index whose key is greater than or equal to position. For
        /// keys [3, 5, 5, 7], position 5 gives 1 and position 8 gives 4.
        /// </summary>
        private int FindFirstIndex(int position) {
            if (!this.Any() || position <= this.sortingValueSelector(this[0]))
                return 0;

            var last = this.Count() - 1;
            if (this.sortingValueSelector(this[last]) < position)
                return this.Count();

            return this.BinarySearch(position, (pos, middle) => pos <= middle);
        }

        /// <summary>
        /// Upper bound: returns the first index whose key is greater than position. For keys [3, 5,
        /// 5, 7], position 5 gives 3 and position 2 gives 0.
        /// </summary>
        private int FindLastIndex(int position) {
            if (!this.Any() || position < this.sortingValueSelector(this[0]))
                return 0;

            var last = this.Count() - 1;
            if (this.sortingValueSelector(this[last]) <= position)
                return this.Count();

            return this.BinarySearch(position, (pos, middle) => pos < middle);
        }

        /// <summary>
        /// Expects that compare fails at index 0 and holds at the last index, which the callers'
        /// edge checks ensure, and that the list is sorted by key. It halves the range until the
        /// two ends are adjacent, then returns last, the first index where compare holds.
        /// </summary>
        private int BinarySearch(int position, Func<int, int, bool> compare) {
            var first = 0;
            var last = this.Count() - 1;
            while (last - first > 1) {
                int middle = (first + last) / 2;
                int middleValue = this.sortingValueSelector(this[middle]);
                if (compare(position, middleValue)) {
                    last = middle;
                }
                else {
                    first = middle;
                }
            }

            return last;
        }

        /// <summary>
        /// Drops the alert's entry and lowers by one the index of every alert after its old
        /// position. It runs before the list removal, so the loop reads exactly the alerts that
        /// will shift down.
        /// </summary>
        private bool RemoveFromIndexCache(IMultirangeAlert alert) {
            int index;
            if (!this.indexCache.TryGetValue(alert.LocalId, out index))
                return false;

            this.indexCache.Remove(alert.LocalId);

            for (var i = index + 1; i < this.Count(); i++) {
                var indx = this.indexCache[this[i].LocalId];
                this.indexCache[this[i].LocalId] = --indx;
            }

            return true;
        }
    }
}
