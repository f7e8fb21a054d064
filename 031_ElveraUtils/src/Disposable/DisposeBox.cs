using System;
using System.Threading;

namespace Elvera.Utils.Disposable
{
    /// <summary>
    ///     Container like box that owns and holds an instance to some disposable object.
    ///     The primary goal of this class is to provide an atomic slot where some resource can be stored,
    ///     and once the box is disposed the inner resource is also disposed.
    ///     The other part of the story is thread-safety.
    /// </summary>
    /// <typeparam name="T">Type of the disposable object.</typeparam>
    public sealed class DisposeBox<T> : IDisposable
        where T : class, IDisposable
    {
        /// <summary>
        ///     Accessor for the inner disposable object. By default is null.
        /// </summary>
        public T Value
        {
            get => Volatile.Read(ref _value);
            // Swapping before disposing means each old value leaves the slot exactly once, so two
            // racing setters never dispose the same object. Setting the value already held
            // disposes it while it stays stored.
            set => Interlocked.Exchange(ref _value, value)?.Dispose();
        }

        /// <summary>
        ///     Unsets the inner object.
        ///     The internal state will be cleared without calling to <see cref="IDisposable.Dispose" />.
        /// </summary>
        public T Clear() => Interlocked.Exchange(ref _value, default);

        /// <summary>
        ///     Clears and disposes the inner object.
        ///     If the inner object is already was <c>null</c> - does nothing.
        ///     The consequent calls are non-op.
        ///     The method can be call safely from different thread that owns the instance.
        /// </summary>
        public void Dispose() => Clear()?.Dispose();

        /// <summary>
        /// Only touched through Volatile or Interlocked, so a reader sees the latest stored
        /// reference. After Dispose a new value can still be set, and nothing disposes it.
        /// </summary>
        private T _value;
    }
}
