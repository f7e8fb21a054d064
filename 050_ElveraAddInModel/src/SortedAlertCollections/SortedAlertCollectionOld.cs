/*
 * Orders alerts the same way as the cache-backed collection but keeps no index cache, so positions
 * come from linear searches of the underlying list. Insertion by unit order, by a reference
 * collection and within a unit follow the same steps. Adds, inserts and removals call the
 * inherited ObservableCollection members directly, and change notifications are raised there.
 */
using System;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Utils;

namespace Elvera.AddIn.Model.SortedAlertCollections
{
    public class SortedAlertCollectionOld: SortedAlertCollection
    {
        public override void Insert(IAlert newAlert)
        {
            lock (this)
            {
                var xNewAlert = newAlert as XAlert;
                if (xNewAlert != null)
                {
                    // units is taken once before the loop and reused for each held alert's unit
                    // lookup.
                    var units = xNewAlert.Unit.Units.ToList();
                    var unitIndex = units.IndexOf(xNewAlert.Unit);
                    for (int i = 0; i < Count; i++)
                    {
                        var alert = this[i] as XAlert;
                        if (alert == null)
                            continue;
                        //if both alerts in same unit
                        if (alert.Unit == xNewAlert.Unit)
                        {
                            InsertInSameUnit(xNewAlert, i);
                            return;
                        }
                        //if current alert unit not same but has greater index
                        if (unitIndex < units.IndexOf(alert.Unit))
                        {
                            Insert(i, newAlert);
                            return;
                        }
                    }
                }
                Add(newAlert);
            }
        }

        public override void Insert(IAlert newAlert, SortedAlertCollection referenceCollection)
        {
            lock (this)
            {
                lock (referenceCollection)
                {
                    // IndexOf is virtual, so a cache-backed reference collection answers by Id
                    // while other ones search their list.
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
            }
        }

        /// <summary>
        /// Counts the unit's alerts before the new one that are not ignored or already held,
        /// stopping after a counted alert that starts beyond it. A resulting position at or past
        /// Count is appended.
        /// </summary>
        private void InsertInSameUnit(XAlert newAlert, int startIndex)
        {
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
            if (startIndex >= Count)
            {
                Add(newAlert);
                return;
            }
            Insert(startIndex, newAlert);
        }

        /// <summary>
        /// Places the alert at the front without regard to unit order.
        /// </summary>
        public void AddFirst(XAlert newAlert)
        {
            lock (this)
            {
                Insert(0, newAlert);
            }
        }

        /// <summary>
        /// On an empty collection RemoveAt(0) throws ArgumentOutOfRangeException.
        /// </summary>
        public void RemoveFirst()
        {
            lock (this)
            {
                RemoveAt(0);
            }
        }

        /// <summary>
        /// On an empty collection this calls RemoveAt(-1), which throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void RemoveLast()
        {
            lock (this)
            {
                RemoveAt(Count- 1);
            }
        }

        /// <summary>
        /// Runs backwards so that each removal leaves the unvisited indices in place; items failing
        /// the filter are removed.
        /// </summary>
        public override void Remove(Predicate<IAlert> filter)
        {
            lock (this)
            {
                for (var i = Count - 1; i >= 0; i--)
                {
                    if (!filter(this[i]))
                        RemoveAt(i);
                }
            }
        }

        #region Kernel implementation

        public override IAlert GetPrevious(IAlert alert)
        {
            lock (this)
            {
                // A linear search by Equals. A missing alert gives -1, so GetPrevious returns null
                // and GetNext returns the first item of a non-empty list.
                int index = Items.IndexOf(alert);
                return index > 0 ? Items[index - 1] : null;
            }
        }

        public override IAlert GetNext(IAlert alert)
        {
            lock (this)
            {
                int index = Items.IndexOf(alert);
                return index < Items.Count - 1 ? Items[index + 1] : null;
            }
        }

        #endregion
    }
}
