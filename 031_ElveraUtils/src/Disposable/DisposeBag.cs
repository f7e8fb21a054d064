using System;
using System.Collections.Generic;

namespace Elvera.Utils.Disposable
{
    /// <summary>
    ///     Collects disposables and disposes them together. Clear disposes what is held and keeps the
    ///     bag usable; after Dispose every added item is disposed at once.
    /// </summary>
    public sealed class DisposeBag : IDisposable
    {
        private readonly object _lock = new object();
        private readonly List<IDisposable> _items = new List<IDisposable>();
        private bool _disposed;

        /// <summary>
        ///     A new, empty bag on each read, so fields initialised from it never share one.
        /// </summary>
        public static DisposeBag Empty => new DisposeBag();

        public DisposeBag Add(params IDisposable[] disposables)
        {
            bool disposed;
            lock (_lock)
            {
                disposed = _disposed;
                if (!disposed)
                {
                    _items.AddRange(disposables);
                }
            }

            if (disposed)
            {
                DisposeAll(disposables);
            }

            return this;
        }

        public void Clear()
        {
            IDisposable[] items;
            lock (_lock)
            {
                items = _items.ToArray();
                _items.Clear();
            }

            DisposeAll(items);
        }

        public void Dispose()
        {
            lock (_lock)
            {
                _disposed = true;
            }

            Clear();
        }

        private static void DisposeAll(IEnumerable<IDisposable> items)
        {
            foreach (var item in items)
            {
                item?.Dispose();
            }
        }
    }
}
