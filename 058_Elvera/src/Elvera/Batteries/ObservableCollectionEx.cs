using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Linq;

namespace Elvera.Batteries
{
    public enum CollectionOperation
    {
        Add,
        Remove
    }

    public static class ObservableCollectionEx
    {
        /// <summary>
        /// Each item added to or removed from the collection, with what happened to it (a replaced
        /// item is removed, its successor added). A reset, which names no items, gives nothing.
        /// </summary>
        public static IObservable<(T Item, CollectionOperation Operation)> AsObservable<T>(this ObservableCollection<T> collection)
        {
            return Observable.FromEventPattern<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>(
                    handler => collection.CollectionChanged += handler,
                    handler => collection.CollectionChanged -= handler)
                .SelectMany(change =>
                    (change.EventArgs.OldItems?.Cast<T>() ?? Enumerable.Empty<T>()).Select(item => (item, CollectionOperation.Remove))
                    .Concat((change.EventArgs.NewItems?.Cast<T>() ?? Enumerable.Empty<T>()).Select(item => (item, CollectionOperation.Add))));
        }
    }
}
