using System;
using System.Threading;

namespace Elvera.Utils.Disposable
{
    public static class Disposable
    {
        /// <summary>
        ///     Does nothing when disposed.
        /// </summary>
        public static IDisposable Empty { get; } = new ActionDisposable(null);

        /// <summary>
        ///     Runs the action on the first Dispose only.
        /// </summary>
        public static IDisposable Create(Action dispose) => new ActionDisposable(dispose);

        private sealed class ActionDisposable : IDisposable
        {
            private Action _dispose;

            public ActionDisposable(Action dispose)
            {
                _dispose = dispose;
            }

            public void Dispose() => Interlocked.Exchange(ref _dispose, null)?.Invoke();
        }
    }
}
