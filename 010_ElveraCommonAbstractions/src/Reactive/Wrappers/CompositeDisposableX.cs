using System;
using System.Reactive.Disposables;

namespace Elvera.Common.Reactive.Wrappers
{
    /// <summary>
    /// Holds subscriptions; Clear disposes them and keeps the holder usable, Dispose also disposes
    /// anything added later.
    /// </summary>
    public sealed class CompositeDisposableX : IDisposable
    {
        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        public void Add(IDisposable disposable) => _disposables.Add(disposable);

        public void Clear() => _disposables.Clear();

        public void Dispose() => _disposables.Dispose();
    }
}
