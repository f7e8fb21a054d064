/*
 * Keeps live alert counts for each checking filter and exposes reactive sums over them. Counters
 * are created once, one for each non-plagiarism filter, and only their values change through
 * Increase and Decrease. Filters outside that set are ignored. All sums every counter. Enabled and
 * ByFilter recompute from the latest settings pushed through SetSettings, so both stay at 0 until
 * settings arrive. A separate plain dictionary counts alerts per muted category and is read back
 * by category, with no observable involved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Elvera.AddIn.Interfaces;
using Elvera.Batteries;
using LanguageExt;
using Microsoft.FSharp.Collections;
using static LanguageExt.Prelude;
using static Elvera.Batteries.ObservablePropertyEx;

namespace Elvera.AddIn.Model
{
    public class AlertCounter : IAlertCounter
    {
        private readonly IDictionary<ICheckingFilter, ObservableProperty<int>> alertCount;
        private readonly IDictionary<string, int> alertsWithMutedCategoryCount = new Dictionary<string, int>();
        private readonly Subject<ICheckingSettings> checkingSettings = new Subject<ICheckingSettings>();

        public AlertCounter(IUserTypeSpecificCheckingSettings utscs)
        {
            // The map's key set is fixed here. Plagiarism filters never get a counter, so their
            // alerts are not counted anywhere in this class.
            alertCount = new FSharpMap<ICheckingFilter, ObservableProperty<int>>(utscs.GetFilters().Where(f => !f.IsPlagiarism)
                .Select(x => System.Tuple.Create(x, new ObservableProperty<int>(0, true))));

            // The extra Return(0) source keeps the sum emitting 0 even when there are no filters
            // at all.
            All = alertCount.Select(y => (IObservable<int>) y.Value)
                .Concat(new[] {Observable.Return(0)})
                .CombineLatest(x => x.Sum())
                .AsProperty(defaultValue: 0);

            // Each new settings value rebuilds the sum over only the filters it enables, and
            // Switch drops the previous sum. A null settings value leaves just the 0 source.
            Enabled = checkingSettings.Select(cs => alertCount
                        .Where(y => cs?.IsFilterEnabled(y.Key) ?? false)
                        .Select(y => (IObservable<int>) y.Value)
                        .Concat(new[] {Observable.Return(0)})
                        .CombineLatest(x => x.Sum()))
                    .Switch().AsProperty(defaultValue: 0);
            
            Advanced = ByFilter(utscs.AdvancedFilter);
            Muted = utscs.MutedFilter != null ? ByFilter(utscs.MutedFilter) : Observable.Return(0).AsProperty(defaultValue: 0);
        }

        public IObservableProperty<int> All { get; }

        public IObservableProperty<int> Enabled { get; }
        
        public IObservableProperty<int> Advanced { get; }
        
        public IObservableProperty<int> Muted { get; }
        

        /// <summary>
        /// Sums this filter's own counter with the recursive totals of all its sub-filters. For
        /// example, an own count of 3 with sub-filters at 2 and 1 gives 6. The own counter is
        /// included only after a non-null settings value has been pushed, and a filter without a
        /// counter contributes 0.
        /// </summary>
        public IObservableProperty<int> ByFilter(ICheckingFilter checkingFilter) =>
            checkingFilter.SubFilters
                .Select(sf => (IObservable<int>) ByFilter(sf))
                .Concat(new[]
                {
                    alertCount.ContainsKey(checkingFilter)
                        ? checkingSettings.Where(cs => cs != null)
                        .Select(cs => alertCount[checkingFilter])
                        .Switch() 
                        : Observable.Return(0)
                })
                .CombineLatest(x => x.Sum())
                .AsProperty(defaultValue: 0);
               
        
        public void IncreaseByAlert(IAlert alert)
        {
            var filter = alert.CheckingFilter;
            Increase(filter);
        }

        public void DecreaseByAlert(IAlert alert)
        {
            var filter = alert.CheckingFilter;
            Decrease(filter);
        }

        public void SetSettings(ICheckingSettings newSettings)
        {
            checkingSettings.OnNext(newSettings);
        }

        /// <summary>
        /// Counts an alert under its mute category, if it has one. The first alert for a category
        /// stores 1, and later ones add 1.
        /// </summary>
        public void IncreaseWithMutedCategoryByAlert(IAlert alert) =>
        alert.CardLayoutMuteCategory.Iter(category =>
            alertsWithMutedCategoryCount.TryGetValue(category).BiIter(
                count => alertsWithMutedCategoryCount[category] = ++count,
                () => alertsWithMutedCategoryCount.Add(category, value: 1)));
        
        /// <summary>
        /// Decrements never go below 0, and categories not yet seen stay absent.
        /// </summary>
        public void DecreaseWithMutedCategoryByAlert(IAlert alert) =>
            alert.CardLayoutMuteCategory.Iter(category =>
                alertsWithMutedCategoryCount.TryGetValue(category)
                    .Iter(count => alertsWithMutedCategoryCount[category] = count > 0 ? --count : 0));

        /// <summary>
        /// Null, empty or never-seen categories all read as 0.
        /// </summary>
        public int GetMutedAlertsCountByCategory(string category) =>
            string.IsNullOrEmpty(category) ||
            !alertsWithMutedCategoryCount.TryGetValue(category, out var count)
                ? 0
                : count;

        private void Increase(ICheckingFilter checkingFilter)
        {
            if (alertCount.ContainsKey(checkingFilter))
            {
                alertCount[checkingFilter].Update(x => x + 1);
            }
        }

        private void Decrease(ICheckingFilter checkingFilter)
        {
            if (alertCount.ContainsKey(checkingFilter))
            {
                alertCount[checkingFilter].Update(x => x - 1);
            }
        }
    }
}
