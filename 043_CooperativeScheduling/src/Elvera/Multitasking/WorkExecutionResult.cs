using System;
using Microsoft.FSharp.Core;

namespace Elvera.Multitasking
{
    /// <summary>The reply of the work processor: the work's boxed result, or the exception it threw.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class WorkExecutionResult
    {
        public static WorkExecutionResult NewSuccess(object item)
        {
            return new Success(item);
        }

        public static WorkExecutionResult NewError(Exception item)
        {
            return new Error(item);
        }

        [Serializable]
        public sealed class Success : WorkExecutionResult
        {
            internal readonly object item;

            internal Success(object item)
            {
                this.item = item;
            }
        }

        [Serializable]
        public sealed class Error : WorkExecutionResult
        {
            internal readonly Exception item;

            internal Error(Exception item)
            {
                this.item = item;
            }
        }
    }
}
