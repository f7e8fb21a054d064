/*
 * Runs a synchronous block on the caller's thread and reports its outcome to a completion handler
 * as a GOSResult, turning any thrown exception into a Failure.
 */
using System;
using System.Threading.Tasks;
using Elvera.Gos.Sdk;

namespace Elvera.Desktop.WebView.Move.Abstractions
{
    public static class GOSComponentExtensions
    {
        public static void ExecuteSync<T>(this IGOSComponent component, Action<GOSResult<T, Exception>> completionHandler, Func<T> block)
        {
            try
            {
                GOSResult<T, Exception> result = GOSResult<T, Exception>.Success(block());
                // The handler is always queued with Task.Run, on success and failure alike, so
                // callers never get the callback before ExecuteSync returns.
                Task.Run(() => completionHandler(result));
            }
            catch (Exception exception)
            {
                GOSResult<T, Exception> result = GOSResult<T, Exception>.Failure(exception);
                Task.Run(() => completionHandler(result));
            }
        }
        
        public static void ExecuteSync(this IGOSComponent component, Action<GOSResult<GOSNothing, Exception>> completionHandler, Action block)
        {
            try
            {
                block();
                // A void block reports the GOSNothing.Nothing placeholder as its success value.
                GOSResult<GOSNothing, Exception> result = GOSResult<GOSNothing, Exception>.Success(GOSNothing.Nothing);
                Task.Run(() => completionHandler(result));
            }
            catch (Exception exception)
            {
                GOSResult<GOSNothing, Exception> result = GOSResult<GOSNothing, Exception>.Failure(exception);
                Task.Run(() => completionHandler(result));
            }
        }
    }
}
