/*
 * Keeps alerts ordered first by their unit's position in the unit list and then by their order
 * within that unit. Each public method locks the collection instance, so calls from several
 * threads run one at a time. The first Insert overload scans for the first item in the same unit
 * or a later unit. The second overload orders by position in a caller-supplied reference
 * collection instead.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Elvera.AddIn.Interfaces;

namespace Elvera.AddIn.Model
{
    public class SortedAlertCollection : ObservableCollection<IAlert>
    { 
        public void Insert(XAlert newAlert)
        {
            lock (this)
            {
                // If the unit is not in its own Units list, unitIndex is -1, and the new alert
                // goes before the first listed unit's alert.
                var units = newAlert.Unit.Units.ToList();
                var unitIndex = units.IndexOf(newAlert.Unit);
                for (var i = 0; i < this.Count; i++)
                {
                    var alert = (XAlert)base[i];
                    if (alert.Unit == newAlert.Unit)
                    {
                        InsertInSameUnit(newAlert, i);
                        return;
                    }

                    //compare alerts indexes
                    if (unitIndex >= units.IndexOf(alert.Unit))
                        continue;
                        
                    // The existing alert belongs to a later unit, so the new alert takes its slot.
                    base.Insert(i, newAlert);

                    return;
                }

                base.Add(newAlert);
            }
        }

        public void Insert(XAlert newAlert, ObservableCollection<IAlert> referenceCollection)
        {
            lock (this)
            {
                lock (referenceCollection)
                {
                    var alert1Index = referenceCollection.IndexOf(newAlert);
                    for (var i = 0; i < this.Count; i++)
                    {
                        // Items absent from the reference collection return -1 and are skipped.
                        // The new alert lands before the first item that comes later in the
                        // reference collection.
                        if (referenceCollection.IndexOf(base[i]) <= alert1Index)
                            continue;

                        base.Insert(i, newAlert);
                        return;
                    }

                    base.Add(newAlert);
                }
            }
        }

        /// <summary>
        /// startIndex starts at the first item of the unit. It advances one slot for each earlier
        /// alert in Unit.Alerts, except ignored ones not held here. For example, with Alerts [A, B,
        /// new] and startIndex 4, the result is 6.
        /// </summary>
        private void InsertInSameUnit(XAlert newAlert, int startIndex)
        {
            //check if we can inssert in the middle
            foreach (var a in newAlert.Unit.Alerts)
            {
                if (a == newAlert)
                {
                    //same allert was found(tmp) - insert before
                    break;
                }

                if (a.IsIgnored && !Contains(a)) continue;

                startIndex++;

                if (a.Start > newAlert.Start)
                {
                    break;
                }
            }

            // Insert throws for an index above Count, so positions at or past the end use Add.
            if (startIndex >= this.Count)
            {
                base.Add(newAlert);
                return;
            }
                
            base.Insert(startIndex, newAlert);
        }

        public void AddFirst(XAlert newAlert)
        {
            lock (this)
            {
                base.Insert(0, newAlert);
            }
        }

        public void RemoveFirst()
        {
            lock (this)
            {
                // On an empty collection, RemoveAt(0) throws.
                RemoveAt(0);
            }
        }

        public void RemoveLast()
        {
            lock (this)
            {
                RemoveAt(Count - 1);
            }
        }

        public void Remove(Predicate<IAlert> filter)
        {
            lock (this)
            {
                for (var i = Count - 1; i >= 0; i--)
                {
                    // The predicate selects items to keep. Iterating backwards keeps the indexes
                    // of items not yet visited valid.
                    if (!filter(base[i]))
                        RemoveAt(i);
                }
            }
        }

        public IAlert GetPrevious(IAlert alert)
        {
            lock (this)
            {
                var ix = Items.IndexOf(alert);
                // A missing alert gives -1, so the result is null, as it is for the first item.
                return ix > 0 ? Items[ix - 1] : null;
            }
        }

        public IAlert GetNext(IAlert alert)
        {
            lock (this)
            {
                var ix = Items.IndexOf(alert);
                // A missing alert gives -1, which returns the first item. The last item returns
                // null.
                return ix < Items.Count - 1 ? Items[ix + 1] : null;
            }
        }
    }
}
