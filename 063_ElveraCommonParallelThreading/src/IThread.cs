using System;

namespace Elvera.Common.Parallel.Threading
{
    /// <summary>
    /// A thread that runs posted work one item at a time, in the order posted.
    /// </summary>
    public interface IThread
    {
        void Post(Action action);
    }

    /// <summary>
    /// A thread that can also run work while the caller waits; an exception thrown by the work
    /// is rethrown to the caller.
    /// </summary>
    public interface ISyncThread : IThread
    {
        void ExecuteSync(Action action);

        T ExecuteSync<T>(Func<T> func);
    }
}
