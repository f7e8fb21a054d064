using System;
using System.Reactive.Subjects;
using System.Threading;

namespace Elvera.Batteries
{
    public static partial class AwaitableObservableExts
    {
        // on cancelation the subscription is disposed and the awaiter fails with OperationCanceledException;
        // the registration goes away once the subject completes
        private static void RegisterCancelation<T>(AsyncSubject<T> subject, IDisposable subscription, CancellationToken token)
        {
            var ctr = token.Register(() =>
            {
                subscription.Dispose();
                Cancel(subject);
            });

            subject.Subscribe(Stubs<T>.Ignore, _ => ctr.Dispose(), ctr.Dispose);
        }
    }
}
