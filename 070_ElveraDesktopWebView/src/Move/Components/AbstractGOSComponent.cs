/*
 * Base class giving components helpers that run a block synchronously and report Success or
 * Failure to a completion handler.
 */
using System;
using System.Threading;
using Elvera.Gos.Sdk;

namespace Elvera.Desktop.WebView.Move.Components
{
    public abstract class AbstractGOSComponent
    {
        public void ExecuteSync<T>(Action<GOSResult<T, Exception>> completionHandler, Func<T> block)
        {
            T result;
            try
            {
                result = block();
                // Only this success path is queued to the thread pool. Failures, and both outcomes
                // of the void overload, call the handler on the current thread before ExecuteSync
                // returns.
                ThreadPool.QueueUserWorkItem(_ => completionHandler(GOSResult<T, Exception>.Success(result)));
            }
            catch (Exception exception)
            {
                completionHandler(GOSResult<T, Exception>.Failure(exception));
            }
        }
        
        public void ExecuteSync(Action<GOSResult<GOSNothing, Exception>> completionHandler, Action block)
        {
            try
            {
                block();
                completionHandler(GOSResult<GOSNothing, Exception>.Success(GOSNothing.Nothing));
            }
            catch (Exception exception)
            {
                completionHandler(GOSResult<GOSNothing, Exception>.Failure(exception));
            }
        }
    }
}
