using System;
using System.Reactive.Subjects;
using Elvera.Batteries.Errors;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Elvera.Batteries
{
    public static partial class Async
    {
    /// <summary>Retrying asyncs that end in a Result.</summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class AsyncRetry
    {
        /// <summary>The wait before the second try; each later try waits twice as long as the one before.</summary>
        internal static readonly TimeSpan FirstBackoff = TimeSpan.FromMilliseconds(200);

        /// <summary>
        /// Runs the computation until it ends Ok or has run maxTries times (no limit when None), waiting
        /// longer before each new try. The async ends with the last result; the observable shows each
        /// failed try as it happens and completes when the async ends.
        /// </summary>
        public static Tuple<FSharpAsync<Result<T, E>>, IObservable<Result<T, E>>> retryResultWithBackoffProgress<T, E>(FSharpOption<int> maxTries, FSharpAsync<Result<T, E>> computation)
        {
            Subject<Result<T, E>> progress = new Subject<Result<T, E>>();
            FSharpAsync<Result<T, E>> retrying = FSharpAsync.FromContinuations(FSharpFunc<Tuple<FSharpFunc<Result<T, E>, Unit>, FSharpFunc<Exception, Unit>, FSharpFunc<OperationCanceledException, Unit>>, Unit>.FromConverter(conts =>
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    try
                    {
                        TimeSpan backoff = FirstBackoff;
                        for (int attempt = 1; ; attempt++)
                        {
                            Result<T, E> result = FSharpAsync.RunSynchronously(computation, null, null);
                            if (result.IsOk || (maxTries != null && attempt >= maxTries.Value))
                            {
                                progress.OnCompleted();
                                conts.Item1.Invoke(result);
                                return;
                            }
                            progress.OnNext(result);
                            System.Threading.Thread.Sleep(backoff);
                            backoff = TimeSpan.FromTicks(backoff.Ticks * 2);
                        }
                    }
                    catch (Exception e)
                    {
                        progress.OnCompleted();
                        conts.Item2.Invoke(e);
                    }
                });
                return null;
            }));
            return new Tuple<FSharpAsync<Result<T, E>>, IObservable<Result<T, E>>>(retrying, progress);
        }
    }
    }
}
