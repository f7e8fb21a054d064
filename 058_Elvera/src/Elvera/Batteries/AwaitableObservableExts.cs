/*
 * Makes any observable awaitable. GetAwaiter returns an AsyncSubject subscribed to the source, and
 * awaiting that subject resumes with the source's last value once it completes, or with its error.
 * Both public GetAwaiter overloads pass CancellationToken.None. With that token,
 * IsCancellationRequested and CanBeCanceled are both false, so neither cancellation branch in
 * RunAsync runs on that path. The connectable overload also connects the source, so awaiting it
 * starts the shared upstream.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;

namespace Elvera.Batteries
{
    public static partial class AwaitableObservableExts
    {
        // It's a dirty trick to allow awaiting the subscription
        // https://stackoverflow.com/a/32785062
        public static AsyncSubject<TSource> GetAwaiter<TSource>(this IObservable<TSource> source)
            => RunAsync(source, CancellationToken.None);
        
        // It's a dirty trick to allow awaiting the subscription
        // https://stackoverflow.com/a/32785062
        public static AsyncSubject<TSource> GetAwaiter<TSource>(this IConnectableObservable<TSource> source)
            => RunAsync(source, CancellationToken.None);
        
        private static AsyncSubject<TSource> RunAsync<TSource>(IObservable<TSource> source, CancellationToken cancellationToken)
        {
            var subject = new AsyncSubject<TSource>();
            if (cancellationToken.IsCancellationRequested)
            {
                // If the token is already cancelled, the source is never subscribed, and the
                // returned subject has already faulted.
                return Cancel(subject);
            }

            var subscription = source.SubscribeSafe(subject);

            // abort subscription by request
            if (cancellationToken.CanBeCanceled)
            {
                RegisterCancelation(subject, subscription, cancellationToken);
            }

            return subject;
        }
        
        private static AsyncSubject<TSource> RunAsync<TSource>(IConnectableObservable<TSource> source, CancellationToken cancellationToken)
        {
            var subject = new AsyncSubject<TSource>();
            if (cancellationToken.IsCancellationRequested)
            {
                return Cancel(subject);
            }

            // Subscribing before Connect means values emitted as soon as the connection starts
            // still reach the subject.
            var subscription = source.SubscribeSafe(subject);
            var connection = source.Connect();

            // abort subscription by request
            if (cancellationToken.CanBeCanceled)
            {
                // The subscription and the connection are combined into one disposable, so
                // cancelling tears down both together.
                RegisterCancelation(subject, new System.Reactive.Disposables.CompositeDisposable(subscription, connection), cancellationToken);
            }

            return subject;
        }
        
        private static AsyncSubject<T> Cancel<T>(AsyncSubject<T> subject)
        {
            // Anyone awaiting this subject gets the OperationCanceledException thrown at the
            // await.
            subject.OnError(new OperationCanceledException());
            return subject;
        }
        
        internal static class Stubs<T>
        {
            // ReSharper disable ArrangeStaticMemberQualifier
            public static readonly Action<T> Ignore = _ => { };
            public static readonly Func<T, T> I = e => e;
            // ReSharper restore ArrangeStaticMemberQualifier
        }
    }
}
