using System;

namespace Elvera.Common.Reactive
{
    /// <summary>
    /// A value that changes over time. Subscribing gives the current value first, then each
    /// distinct new one.
    /// </summary>
    public interface IObservableProperty<out T> : IObservable<T>, IDisposable
    {
        T Value { get; }

        /// <summary>
        /// Later distinct values only, without the current one.
        /// </summary>
        IObservable<T> ObserveChanges { get; }

        /// <summary>
        /// The current value, then every value set, repeats included.
        /// </summary>
        IObservable<T> ObserveEach { get; }
    }
}
