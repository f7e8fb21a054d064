/*
 * Abstract base for alert lists kept in a defined order, built on ObservableCollection so that
 * bound views see each change. Subclasses supply ordered insertion, filtered removal and neighbour
 * lookup. IndexOf, Add and Remove are redeclared with new virtual, so a call through an
 * ObservableCollection or Collection<T> reference still reaches the inherited method.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Elvera.AddIn.Interfaces;

namespace Elvera.AddIn.Model.SortedAlertCollections
{
    public abstract class SortedAlertCollection : ObservableCollection<IAlert>
    {
        public abstract void Insert(IAlert alert);
        public abstract void Insert(IAlert alert, SortedAlertCollection allAlerts);
        /// <summary>
        /// In both subclasses here the predicate names the alerts to keep, and those for which it
        /// returns false are removed.
        /// </summary>
        public abstract void Remove(Predicate<IAlert> filterByType);
        public abstract IAlert GetNext(IAlert alert);
        public abstract IAlert GetPrevious(IAlert alert);

        protected SortedAlertCollection() { }

        protected SortedAlertCollection(List<IAlert> list)
            : base(list)
        {
        }

        protected SortedAlertCollection(IEnumerable<IAlert> collection)
            : base(collection)
        {
        }

        public new virtual int IndexOf(IAlert alert)
        {
            return base.IndexOf(alert);
        }

        public new virtual void Add(IAlert alert)
        {
            base.Add(alert);
        }

        public new virtual bool Remove(IAlert alert)
        {
            return base.Remove(alert);
        }
    }
}
