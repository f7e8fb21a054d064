using System;
using System.Collections.Generic;

namespace Elvera.Utils
{
    /// <summary>
    /// Listeners of a controller. A listener subscribes with a token whose disposal unsubscribes it;
    /// ForEach calls each listener subscribed at the time of the call, in subscription order.
    /// </summary>
    public class ListenerCollection<T>
    {
        private readonly List<T> _listeners = new List<T>();

        public IDisposable SubscribeWithToken(T listener)
        {
            lock (_listeners)
            {
                _listeners.Add(listener);
            }

            return Disposable.Disposable.Create(() =>
            {
                lock (_listeners)
                {
                    _listeners.Remove(listener);
                }
            });
        }

        public void ForEach(Action<T> action)
        {
            T[] listeners;
            lock (_listeners)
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
