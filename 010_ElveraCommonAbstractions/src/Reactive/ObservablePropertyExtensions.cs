using System;

namespace Elvera.Common.Reactive
{
    public static class ObservablePropertyExtensions
    {
        /// <summary>
        /// Subscribes to source at once and keeps its latest value, starting from initialValue;
        /// disposing the property ends the subscription.
        /// </summary>
        public static IObservableProperty<T> AsDisposableProperty<T>(this IObservable<T> source, T initialValue = default) =>
            new ObservablePropertyFromObservable<T>(source, initialValue);

        private sealed class ObservablePropertyFromObservable<T> : ObservableProperty<T>
        {
            private readonly IDisposable _subscription;

            public ObservablePropertyFromObservable(IObservable<T> source, T initialValue) : base(initialValue)
            {
                _subscription = source.Subscribe(Set);
            }

            public override void Dispose()
            {
                _subscription.Dispose();
                base.Dispose();
            }
        }
    }
}
