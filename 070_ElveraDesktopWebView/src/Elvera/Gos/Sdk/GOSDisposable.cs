/*
 * Wraps a cleanup action as an IDisposable that runs it at most once. Empty holds no action, so
 * disposing it does nothing.
 */
using System;
using System.Threading;

namespace Elvera.Gos.Sdk
{
    internal sealed class GOSAnonymousDisposable: IDisposable
    {
        private volatile Action _dispose;
        public GOSAnonymousDisposable(Action dispose)
        {
            this._dispose = dispose;
        }
        public void Dispose()
        {
            // Exchange swaps in null atomically, so repeated or concurrent Dispose calls reach the
            // action only once.
            Interlocked.Exchange(ref this._dispose, null)?.Invoke();
        }
    }

    public static class GOSDisposable
    {
        public static IDisposable Create(Action dispose)
        {
            return new GOSAnonymousDisposable(dispose);
        }

        public static IDisposable Empty { get; } = new GOSAnonymousDisposable(null);
    }
}
