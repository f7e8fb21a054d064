/*
 * Resubscribes a failing observable, waiting longer before each new attempt. A predicate decides
 * which errors are worth retrying. Errors it rejects are carried through Retry as ordinary values,
 * so they end the sequence instead of causing a resubscribe.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

namespace Elvera.Batteries
{
    public static class ObservableExts
    {
        /// <summary>
        /// Squares the retry number to get a delay in seconds: 1 gives 1 s, 2 gives 4 s, 3 gives 9
        /// s.
        /// </summary>
        public static readonly Func<int, TimeSpan> ExponentialBackoff = n => TimeSpan.FromSeconds(Math.Pow(n, 2));

        public static IObservable<T> RetryWithBackoffStrategy<T>(this IObservable<T> source, int retryCount = int.MaxValue,
            Func<int, TimeSpan> strategy = null, Func<Exception, bool> retryOnError = null, IScheduler scheduler = null)
        {
            strategy = strategy ?? ExponentialBackoff;
            scheduler = scheduler ?? TaskPoolScheduler.Default;

            if (retryOnError == null)
                retryOnError = _ => true;

            return Observable.Defer(() =>
            {
            // The outer Defer gives each subscriber its own attempt counter, so separate
            // subscriptions don't share retry state.
            var attempt = 0;

            return Observable.Defer(() =>
                    {
                        attempt++;
                        // On attempt 3, for example, the subscription is delayed by strategy(2),
                        // which is 4 s by default.
                        var notifications = attempt == 1 // do not delay first attempt
                            ? source
                            : source.DelaySubscription(strategy(attempt - 1), scheduler);

                        // Errors that retryOnError rejects are wrapped in a tuple flagged false.
                        // Retry then sees a normal value, and the SelectMany below rethrows the
                        // wrapped error.
                        return notifications
                            .Select(item => new Tuple<bool, T, Exception>(true, item, null))
                            .Catch((Exception e) => retryOnError(e)
                                ? Observable.Throw<Tuple<bool, T, Exception>>(e)
                                : Observable.Return(new Tuple<bool, T, Exception>(false, default(T), e)));
                    }).Retry(retryCount)
                    .SelectMany(t => t.Item1
                        ? Observable.Return(t.Item2)
                        : Observable.Throw<T>(t.Item3));
            });
        }
    }
}
