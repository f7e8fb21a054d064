/*
 * Holds a current value in a BehaviorSubject. Subscribing replays the current value and then
 * pushes each later Set. ObserveChanges leaves out that replayed value. When distinctUntilChanged
 * is on, setting the same value again notifies no one.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Elvera.Batteries
{
    // property can be empty
    public interface IObservableProperty<out T> : IObservable<T>, IDisposable
    {
        IObservable<T> ObserveChanges { get; }
        T Value { get; } // will throw if Property is empty
    }
    
    public interface ISettableProperty<in T>
    {
        void Set(T value);
    }
    
    // aka mutable
    public class ObservableProperty<T> : IProperty<T>
    {
        // ReplaySubject leaks/caches last value
        // BehaviorSubject only gives it to new subscribers (new + old values)
        private readonly BehaviorSubject<T> subject;
        private readonly IObservable<T> distinct;

        public ObservableProperty(T initialValue = default(T), bool distinctUntilChanged = true)
        {
            // The subject starts at default and is then moved to initialValue through Set, so
            // Value holds initialValue once construction finishes.
            this.subject = new BehaviorSubject<T>(default(T));
            Set(initialValue);
			distinct = distinctUntilChanged ? (IObservable<T>)subject.DistinctUntilChanged() : subject;
        }

        /// <summary>
        /// Skip(1) drops the value replayed on subscribe, so the observer only sees values set
        /// afterwards.
        /// </summary>
        public IObservable<T> ObserveChanges => distinct.Skip(1);

        public T Value => subject.Value;
        
        public void Set(T value)
        {
            subject.OnNext(value);
        }
        
        public void Dispose()
        {
            subject.Dispose();
        }

        public IDisposable Subscribe(IObserver<T> observer)
            => distinct.Subscribe(observer);
    }

    public static class ObservablePropertyEx
    {
        public static IObservableProperty<T> AsProperty<T>(this IObservable<T> source, T defaultValue = default(T))
            => new ObservablePropertyFromObservable<T>(source, defaultValue);

        /// <summary>
        /// Reads Value and passes it through updateFunc. For example, x =&gt; x + 1 on 4 sets 5 and
        /// notifies subscribers.
        /// </summary>
        public static void Update<T>(this ObservableProperty<T> property, Func<T, T> updateFunc)
        {
            var old = property.Value;
            property.Set(updateFunc(old));
        }
    }
}
