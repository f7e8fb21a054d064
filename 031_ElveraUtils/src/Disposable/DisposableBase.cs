using System;

namespace Elvera.Utils.Disposable
{
    /// <summary>
    ///     Base for classes that own subscriptions: what is added to DisposeBag is disposed with the
    ///     object, once.
    /// </summary>
    public abstract class DisposableBase : IDisposable
    {
        protected DisposeBag DisposeBag { get; } = new DisposeBag();

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            IsDisposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            DisposeBag.Dispose();
        }
    }
}
