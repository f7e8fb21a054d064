using System.Reactive.Concurrency;

namespace Elvera.Common.Parallel
{
    /// <summary>
    /// The program's timed Rx operators run on the default scheduler.
    /// </summary>
    public sealed class ObservableGlobals : IObservableGlobals
    {
        public IScheduler Scheduler => DefaultScheduler.Instance;
    }
}
