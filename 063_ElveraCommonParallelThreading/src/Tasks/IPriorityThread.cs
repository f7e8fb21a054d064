using System;
using Elvera.Common.Parallel.Threading;

namespace Elvera.Common.Parallel.Tasks
{
    public interface IPriorityThread : IThread
    {
        void Post(Action action, Priority priority);
    }
}
