using System;
using System.Reactive.Subjects;
using Elvera.Batteries.Errors;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Elvera.Batteries.Async
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class AsyncRetry
    {
        /// <summary>
        /// Runs computation until it gives Ok or the retries are spent (None: no limit), waiting
        /// ExponentialBackoff of the retry number (1 s, 4 s, 9 s, ...) before each retry. The
        /// observable gets every attempt's result and completes with the last one, which the async
        /// returns.
        /// </summary>
        [CompilationArgumentCounts(new int[] { 1, 1 })]
        public static Tuple<FSharpAsync<Result<T, E>>, IObservable<Result<T, E>>> retryResultWithBackoffProgress<T, E>(
            FSharpOption<int> retries, FSharpAsync<Result<T, E>> computation)
        {
            var progress = new Subject<Result<T, E>>();
            return Tuple.Create(Attempt(retries, computation, progress, 0), (IObservable<Result<T, E>>)progress);
        }

        private static FSharpAsync<Result<T, E>> Attempt<T, E>(
            FSharpOption<int> retries, FSharpAsync<Result<T, E>> computation, Subject<Result<T, E>> progress, int retried)
        {
            FSharpAsyncBuilder async = ExtraTopLevelOperators.DefaultAsyncBuilder;
            return async.Bind(computation, FSharpFunc<Result<T, E>, FSharpAsync<Result<T, E>>>.FromConverter(result =>
            {
                progress.OnNext(result);
                if (result.IsOk || (retries != null && retried >= retries.Value))
                {
                    progress.OnCompleted();
                    return async.Return(result);
                }
                int delay = (int)ObservableExts.ExponentialBackoff(retried + 1).TotalMilliseconds;
                return async.Bind(FSharpAsync.Sleep(delay), FSharpFunc<Unit, FSharpAsync<Result<T, E>>>.FromConverter(
                    _ => Attempt(retries, computation, progress, retried + 1)));
            }));
        }
    }
}
