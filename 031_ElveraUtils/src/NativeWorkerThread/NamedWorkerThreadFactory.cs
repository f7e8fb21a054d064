using System;
using System.Collections.Generic;
using System.Threading;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.Utils.NativeWorkerThread
{
    /// <summary>
    /// One worker per name: asking again for a name gives the thread made the first time, whatever
    /// apartment the later call names.
    /// </summary>
    public class NamedWorkerThreadFactory : IWorkerThreadFactory
    {
        private readonly Dictionary<string, IWorkerThread> _threads = new Dictionary<string, IWorkerThread>();

        public Either<Exception, IWorkerThread> GetWorkerThread(string name, ApartmentState apartmentState)
        {
            lock (_threads)
            {
                if (_threads.TryGetValue(name, out var existing))
                {
                    return Right<Exception, IWorkerThread>(existing);
                }

                try
                {
                    var thread = new WorkerThread(name, apartmentState);
                    _threads[name] = thread;
                    return Right<Exception, IWorkerThread>(thread);
                }
                catch (Exception e)
                {
                    return Left<Exception, IWorkerThread>(e);
                }
            }
        }
    }
}
