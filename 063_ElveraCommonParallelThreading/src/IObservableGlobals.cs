using System.Reactive.Concurrency;

namespace Elvera.Common.Parallel
{
    /// <summary>
    /// The scheduler that timed Rx operators use, so tests can give a virtual one.
    /// </summary>
    public interface IObservableGlobals
    {
        IScheduler Scheduler { get; }
    }
}
