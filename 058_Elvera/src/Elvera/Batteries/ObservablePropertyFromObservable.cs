/*
 * Wraps an observable as a read-only property. It subscribes eagerly through a ReplaySubject that
 * keeps the latest value. StartWith seeds defaultValue, so Value has something to return before
 * the source emits.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Elvera.Batteries
{
    public class ObservablePropertyFromObservable<T> : IObservableProperty<T>
    {
        private readonly IDisposable sub;
        private readonly IObservable<T> distinct;
        private readonly ReplaySubject<T> subject;

        public ObservablePropertyFromObservable(IObservable<T> source, T defaultValue = default(T))
        {
            this.subject = new ReplaySubject<T>(1);
            var observable = source.StartWith(defaultValue).Multicast(subject);
            // Connecting in the constructor subscribes to the source immediately. Dispose ends
            // that connection.
            this.sub = observable.Connect();
            this.distinct = subject.DistinctUntilChanged();
        }
        
        public IObservable<T> ObserveChanges => distinct.Skip(1);

        public IDisposable Subscribe(IObserver<T> observer)
            => distinct.Subscribe(observer);

        /// <summary>
        /// First returns the value the ReplaySubject is holding: defaultValue or the latest value
        /// from the source.
        /// </summary>
        public T Value => subject.First();
        public void Dispose() => sub.Dispose();
    }
}
