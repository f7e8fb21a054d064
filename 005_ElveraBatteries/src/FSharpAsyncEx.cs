using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Elvera.Batteries
{
    public static class FSharpAsyncEx
    {
        public static Task<T> StartAsTask<T>(this FSharpAsync<T> computation)
        {
            return FSharpAsync.StartAsTask(computation, null, null);
        }

        public static Task<T> StartAsTask<T>(this FSharpAsync<T> computation, CancellationToken cancellationToken)
        {
            return FSharpAsync.StartAsTask(computation, null, FSharpOption<CancellationToken>.Some(cancellationToken));
        }

        /// <summary>
        /// Starts the computation and hands its value to onSuccess (when given) or its failure to
        /// onError; neither throws back into the caller.
        /// </summary>
        public static Task StartAsTaskSafe<T>(this FSharpAsync<T> computation, Action<T> onSuccess, Action<AggregateException> onError)
        {
            return computation.StartAsTask().ContinueWith(task =>
            {
                if (task.IsFaulted)
                    onError?.Invoke(task.Exception);
                else if (task.Status == TaskStatus.RanToCompletion)
                    onSuccess?.Invoke(task.Result);
            });
        }
    }
}
