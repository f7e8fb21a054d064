/*
 * Wraps an action as an IDisposable whose action runs at most once.
 */
using System;
using System.Threading;

namespace Elvera.Gos.Sdk
{
    internal sealed class GOSAnonymousDisposable : IDisposable
    {
        private volatile Action? _dispose;

        public GOSAnonymousDisposable(Action? dispose)
        {
            _dispose = dispose;
        }

        public void Dispose()
        {
            // Atomically swapping in null means repeated or concurrent Dispose calls invoke the
            // action only once.
            Interlocked.Exchange(ref _dispose, null)?.Invoke();
        }
    }

    public static class GOSDisposable
    {
        public static IDisposable Create(Action dispose)
        {
            return new GOSAnonymousDisposable(dispose);
        }

        /// <summary>
        /// Shared instance with no action; disposing it does nothing.
        /// </summary>
        public static IDisposable Empty { get; } = new GOSAnonymousDisposable(null);
    }
}
