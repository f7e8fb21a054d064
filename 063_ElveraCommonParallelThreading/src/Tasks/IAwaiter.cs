using System.Runtime.CompilerServices;

namespace Elvera.Common.Parallel.Tasks
{
    public interface IAwaiter : INotifyCompletion
    {
        bool IsCompleted { get; }

        void GetResult();
    }

    /// <summary>
    /// Anything that can be awaited to move the continuation onto a thread.
    /// </summary>
    public interface IThreadAwaitable
    {
        IAwaiter GetAwaiter();
    }
}
