using System;
using System.Threading;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.Utils.NativeWorkerThread
{
    public interface IWorkerThreadFactory
    {
        /// <summary>
        /// A failure to start the thread comes back as the Left value.
        /// </summary>
        Either<Exception, IWorkerThread> GetWorkerThread(string name, ApartmentState apartmentState);
    }

    public static class WorkerThreadFactoryExtensions
    {
        public static Either<Exception, IMessageQueueWorkerThread> GetMessageQueueWorkerThread(
            this IWorkerThreadFactory factory, string name, ApartmentState apartmentState) =>
            factory.GetWorkerThread(name, apartmentState).Bind(thread => thread is IMessageQueueWorkerThread messageQueueThread
                ? Right<Exception, IMessageQueueWorkerThread>(messageQueueThread)
                : Left<Exception, IMessageQueueWorkerThread>(new NotSupportedException($"{thread.Name} has no message queue")));
    }
}
