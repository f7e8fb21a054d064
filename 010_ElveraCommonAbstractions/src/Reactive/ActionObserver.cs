/*
 * Adapts delegates to IObserver<T> so a subscriber can be written as callbacks, with each
 * notification invoking its matching delegate.
 */
using System;

namespace Elvera.Common.Abstractions.Reactive
{
    public class ActionObserver<T> : IObserver<T>
    {
        private readonly Action<T> _onNext;
        private readonly Action _onCompleted;
        private readonly Action _onError;

        public ActionObserver(Action<T> onNext, Action onCompleted = null, Action onError = null)
        {
            _onNext = onNext;
            _onCompleted = onCompleted;
            _onError = onError;
        }

        public void OnCompleted()
        {
            _onCompleted?.Invoke();
        }

        public void OnError(Exception error)
        {
            // The error callback takes no arguments, so the exception is not handed to it; with no
            // callback given, errors are ignored.
            _onError?.Invoke();
        }

        public void OnNext(T value)
        {
            _onNext.Invoke(value);
        }
    }
}
