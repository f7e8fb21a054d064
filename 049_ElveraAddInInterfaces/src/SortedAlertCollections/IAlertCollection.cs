/*
 * Defines an indexed alert collection that raises change notifications and looks items up by index
 * or text position. It inserts and removes both plain and multirange alerts, prunes by predicate
 * and can expose an ObservableCollection view; the searchable variant adds lookup by range.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;

namespace Elvera.AddIn.Interfaces.SortedAlertCollections
{
    public interface IAlertCollection : IEnumerable<IMultirangeAlert>, INotifyCollectionChanged
    {
        IMultirangeAlert this[int index] { get; set; }
        int IndexOfMultirangeAlert(IMultirangeAlert ma);
        int IndexByPosition(int position);
        void InsertAlert(IAlert alert);
        void RemoveAlert(IAlert alert);
        void InsertMultirangeAlert(IMultirangeAlert ma);
        bool RemoveMultirangeAlert(IMultirangeAlert ma);
        bool CleanUpMultirangeAlerts(System.Predicate<IMultirangeAlert> checkToStay);
        bool RemoveAll();
        /// <summary>
        /// Count is a method here, and as an instance member it takes precedence over LINQ's
        /// Count() extension.
        /// </summary>
        int Count();
        ObservableCollection<IMultirangeAlert> AsObservableCollection();
    }

    public interface ISearchableAlertCollection : IAlertCollection
    {
        IEnumerable<IMultirangeAlert> FindByRange(int start, int end);
    }
}
