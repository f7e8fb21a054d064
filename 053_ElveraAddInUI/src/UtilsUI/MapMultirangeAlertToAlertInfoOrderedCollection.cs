/*
 * Keeps an observable list that mirrors a source collection of multirange alerts but holds at most
 * one entry per parent alert. For the focused alert's parent, the entry is the focused alert
 * itself. Each other parent uses its last-focused alert if that alert is still present, and
 * otherwise its first alert in source order. The constructor subscribes to both source changes and
 * focus changes. Both paths run the same resync, which builds the desired list and applies only
 * the differences by removing and inserting entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Disposables;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.Batteries;

namespace Elvera.AddIn.UI.UtilsUI
{
    public class MapMultirangeAlertToAlertInfoOrderedCollection : ObservableCollection<MapMultirangeAlertToAlertInfo>, IDisposable
    {
        private readonly IObservableProperty<IMultirangeAlert> focusedMultirangeAlertObsProp;
        private readonly CompositeDisposable compositeDisposable;

        public MapMultirangeAlertToAlertInfoOrderedCollection(ObservableCollection<IMultirangeAlert> multirangeAlertCollection, IObservableProperty<IMultirangeAlert> focusedMultirangeAlertObservable)
        {
            focusedMultirangeAlertObsProp = focusedMultirangeAlertObservable;
            multirangeAlertCollection.CollectionChanged += OnCollectionChanged;
            
            compositeDisposable = new CompositeDisposable
            {
                focusedMultirangeAlertObsProp.Subscribe(newFocusedItem =>
                {
                    // Updates the newly focused parent's entry so that only the one seeded by the
                    // focused alert is marked last focused; the resync then reads that flag.
                    this.Where(item => item.MappedAlert.Equals(GetParentAlert(newFocusedItem))).ToList().ForEach(item =>
                    {
                        item.IsLastFocused = item.SeedingMultirangeAlert.Equals(newFocusedItem);
                    });

                    // The handler ignores its event args, so null is passed; the sender must be
                    // the source collection to pass the type check.
                    OnCollectionChanged(multirangeAlertCollection, null);
                })
            };
        }

        public void Dispose()
        {
            compositeDisposable.Dispose();
        }

        private static IAlert GetParentAlert(IMultirangeAlert multirangeAlert)
        {
            return multirangeAlert?.ParentAlert;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!(sender is ObservableCollection<IMultirangeAlert> collectionSender))
            {
                return;
            }

            var focusedMultirangeAlert = focusedMultirangeAlertObsProp.Value;
            var shrinkedCollection = GetShrinkedCollection(collectionSender, focusedMultirangeAlert).ToList();
            
            // The diff uses the entry type's own equality, so whether unchanged entries stay in
            // place depends on how that type compares them.
            var thisExceptShrinked = this.Except(shrinkedCollection).ToList();
            var shrinkedExceptThis = shrinkedCollection.Except(this).ToList();

            thisExceptShrinked.ForEach(item => this.Remove(item));
            // Removals run first, so each insert index taken from the desired list lines up,
            // provided kept entries already share that list's relative order.
            shrinkedExceptThis.ForEach(item => this.Insert(shrinkedCollection.IndexOf(item), item));
        }

        private IEnumerable<MapMultirangeAlertToAlertInfo> GetShrinkedCollection(IList<IMultirangeAlert> collection, IMultirangeAlert focusedMultirangeAlert)
        {
            // Pairs each alert with an existing last-focused entry for the same parent whose seed
            // is still in the source. With parents A(a1,a2) and B(b1,b2), focus on a2, and an old
            // B entry seeded by b2, the filter keeps a2, then b2 only for B. DistinctBy leaves one
            // entry per parent, giving [a2,b2].
            return collection
                .Select(item => (item: item,
                    prev: this.FirstOrDefault(info =>
                        info.MappedAlert.Equals(GetParentAlert(item))
                        && collection.Contains(info.SeedingMultirangeAlert)
                        && info.IsLastFocused)) 
                )
                .Where(pair =>
                    //there is no reason to shrink focused alerts
                    pair.item.Equals(focusedMultirangeAlert)
                    || 
                    //we reducing only other alerts (not the focused parent alert)
                    !GetParentAlert(pair.item).Equals(GetParentAlert(focusedMultirangeAlert))
                    && (pair.prev == null || pair.item.Equals(pair.prev.SeedingMultirangeAlert))
                )
                .Select(pair => new MapMultirangeAlertToAlertInfo(
                    GetParentAlert(pair.item),
                    pair.item,
                    pair.item.Equals(focusedMultirangeAlert) || (pair.prev?.IsLastFocused ?? false))
                )
                .DistinctBy(info => info.MappedAlert);
        }
    }
}
