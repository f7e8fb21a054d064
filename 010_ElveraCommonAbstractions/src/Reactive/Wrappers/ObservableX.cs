using System;
using System.Reactive.Linq;
using Elvera.Common.Logging;

namespace Elvera.Common.Reactive.Wrappers
{
    /// <summary>
    /// Rx operators under the names the desktop code calls them by.
    /// </summary>
    public static class ObservableX
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger(typeof(ObservableX).FullName);

        /// <summary>
        /// An error from the source is logged rather than rethrown on the producing thread.
        /// </summary>
        public static IDisposable SubscribeX<T>(this IObservable<T> source, Action<T> onNext) =>
            source.Subscribe(onNext, e => _logger.Error(e, "Observable subscription failed"));

        public static IDisposable SubscribeX<T>(this IObservable<T> source) => source.SubscribeX(_ => { });

        public static IDisposable SubX<T>(this IObservable<T> source, Action<T> onNext) => source.SubscribeX(onNext);

        public static IDisposable SubX<T>(this IObservable<T> source) => source.SubscribeX();

        /// <summary>
        /// Emits a value only once the source has been quiet for dueTime, e.g. 1, 2, 3 within the
        /// window gives 3.
        /// </summary>
        public static IObservable<T> ThrottleX<T>(this IObservable<T> source, TimeSpan dueTime) => source.Throttle(dueTime);

        /// <summary>
        /// Follows only the latest inner stream.
        /// </summary>
        public static IObservable<T> SwitchX<T>(this IObservable<IObservable<T>> source) => source.Switch();
    }
}
