using System;
using System.Threading;

namespace Elvera.Gos.Sdk.Runtime.Components
{
    /// <summary>
    /// Base class for host implementations of GOS components.
    /// </summary>
    public abstract class AbstractGOSComponent
    {
        /// <summary>
        /// Runs `block` and calls `completionHandler` with the result on a background thread. Use for implementing synchronous component methods.
        /// </summary>
        public void ExecuteSync<T>(Action<GOSResult<T, Exception>> completionHandler, Func<T> block)
        {
            // Only block runs inside the try; if the queued handler throws, the exception surfaces
            // on the thread pool and is not turned into a Failure.
            try
            {
                var result = block();
                // Success is reported on a pool thread, while Failure below is reported on the
                // caller's thread, so handlers must not assume one thread.
                ThreadPool.QueueUserWorkItem(stateInfo =>
                {
                    completionHandler(GOSResult<T, Exception>.Success(result));
                });
            }
            catch (Exception e)
            {
                completionHandler(GOSResult<T, Exception>.Failure(e));
            }
        }

        /// <summary>
        /// Runs `block` and calls `completionHandler` with the result. Use for implementing synchronous component methods.
        ///
        /// This is an overload for void-returning methods.
        /// </summary>
        public void ExecuteSync(Action<GOSResult<GOSNothing, Exception>> completionHandler, Action block)
        {
            // Unlike the generic overload, both outcomes are reported on the caller's thread, and
            // an exception thrown by completionHandler after success is caught and reported a
            // second time as Failure.
            try
            {
                block();
                completionHandler(GOSResult<GOSNothing, Exception>.Success(GOSNothing.Nothing));
            }
            catch (Exception e)
            {
                completionHandler(GOSResult<GOSNothing, Exception>.Failure(e));
            }
        }
    }
}
