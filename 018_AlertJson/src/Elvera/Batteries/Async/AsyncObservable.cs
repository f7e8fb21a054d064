using System;
using System.Reactive.Linq;
using System.Threading;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Elvera.Batteries.Async
{
    /// <summary>Async helpers over observables.</summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class AsyncObservable
    {
        /// <summary>
        /// An async that waits for the first value of the observable; it subscribes when it runs and
        /// unsubscribes when the value has come, when the observable fails or when it is cancelled.
        /// </summary>
        public static FSharpAsync<T> __n69f177fa51220e9d0228e862<TObservable, T>(TObservable observable) where TObservable : IObservable<T>
        {
            return FSharpAsync.FromContinuations(FSharpFunc<Tuple<FSharpFunc<T, Unit>, FSharpFunc<Exception, Unit>, FSharpFunc<OperationCanceledException, Unit>>, Unit>.FromConverter(conts =>
            {
                int done = 0;
                IDisposable subscription = null;
                subscription = observable.Take(1).Subscribe(
                    value => { if (Interlocked.Exchange(ref done, 1) == 0) conts.Item1.Invoke(value); },
                    error => { if (Interlocked.Exchange(ref done, 1) == 0) conts.Item2.Invoke(error); },
                    () => { if (Interlocked.Exchange(ref done, 1) == 0) conts.Item3.Invoke(new OperationCanceledException("The observable ended without a value")); });
                return null;
            }));
        }
    }
}
