/*
 * Gets an STA message-queue worker thread for hooks from a factory, under a fixed name.
 */
using System.Threading;
using Elvera.Common.Parallel.Threading;
using Elvera.Utils.NativeWorkerThread;

namespace Elvera.Utils.Hooks
{
    public static class GlobalHookContext
    {
        /// <summary>
        /// Match returns the success value unchanged and throws the error value instead.
        /// </summary>
        public static IMessageQueueWorkerThread GetHookThread(IWorkerThreadFactory workerThreadFactory) =>
            workerThreadFactory
                .GetMessageQueueWorkerThread("Elvera.Utils.GlobalHookContext", ApartmentState.STA)
                .Match(
                    v => v,
                    e => throw e);
    }
}
