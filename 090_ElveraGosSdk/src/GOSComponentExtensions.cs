/*
 * Runs a caller's block synchronously and reports the outcome through a completion callback. The
 * block executes on the calling thread, and any exception it throws becomes a Failure result. In
 * both branches the callback is queued on the thread pool with Task.Run, so it never runs on the
 * caller's stack. The second overload wraps a void block and reports GOSNothing on success.
 */
using System;
using System.Threading.Tasks;

namespace Elvera.Gos.Sdk
{
    public static class GOSComponentExtensions
    {
        public static void ExecuteSync<T>(
            this IGOSComponent component, 
            Action<GOSResult<T, Exception>> completionHandler,
            Func<T> block)
        {
            try
            {
                var result = GOSResult<T, Exception>.Success(block());
                Task.Run(() => completionHandler(result));
            }
            catch (Exception e)
            {
                var result = GOSResult<T, Exception>.Failure(e);
                Task.Run(() => completionHandler(result));
            }
        }
        
        public static void ExecuteSync(
            this IGOSComponent component, 
            Action<GOSResult<GOSNothing, Exception>> completionHandler,
            Action block)
        {
            try
            {
                block();
                var result = GOSResult<GOSNothing, Exception>.Success(GOSNothing.Nothing);
                Task.Run(() => completionHandler(result));
            }
            catch (Exception e)
            {
                var result = GOSResult<GOSNothing, Exception>.Failure(e);
                Task.Run(() => completionHandler(result));
            } 
        }
    }
}
