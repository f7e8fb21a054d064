using System;

namespace Elvera.Common.Reactive.Wrappers
{
    /// <summary>
    /// The desktop's name for Elvera.Common.Abstractions.Reactive.ActionObserver.
    /// </summary>
    public class ActionObserver<T> : Abstractions.Reactive.ActionObserver<T>
    {
        public ActionObserver(Action<T> onNext, Action onCompleted = null, Action onError = null)
            : base(onNext, onCompleted, onError)
        {
        }
    }
}
