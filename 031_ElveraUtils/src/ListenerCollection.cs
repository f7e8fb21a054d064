using System;
using System.Collections.Generic;
using System.Linq;

namespace Elvera.Utils
{
    /// <summary>
    /// The listeners of one source. A listener is told in the order it subscribed, until the token
    /// that SubscribeWithToken gave is disposed.
    /// </summary>
    public class ListenerCollection<T>
    {
        private readonly object _lock = new object();
        private readonly List<T> _listeners = new List<T>();

        public IDisposable SubscribeWithToken(T listener)
        {
            lock (_lock)
            {
                _listeners.Add(listener);
            }

            return Disposable.Disposable.Create(() =>
            {
                lock (_lock)
                {
                    _listeners.Remove(listener);
                }
            });
        }

        /// <summary>
        /// Calls each listener subscribed now; one that subscribes or leaves meanwhile does not
        /// change this round.
        /// </summary>
        public void ForEach(Action<T> action)
        {
            T[] listeners;
            lock (_lock)
            {
                listeners = _listeners.ToArray();
            }

            foreach (var listener in listeners)
            {
                action(listener);
            }
        }
    }
}
