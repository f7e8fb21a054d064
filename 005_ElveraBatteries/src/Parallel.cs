using System;

namespace Elvera.Batteries
{
    public static class Parallel
    {
        /// <summary>
        /// An action that runs action while holding the lock on sync, so handlers that share sync
        /// never run at the same time.
        /// </summary>
        public static Action<T> LockedAction<T>(object sync, Action<T> action)
        {
            return x =>
            {
                lock (sync)
                {
                    action(x);
                }
            };
        }
    }
}
