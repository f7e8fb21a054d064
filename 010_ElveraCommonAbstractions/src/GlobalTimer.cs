using System;
using System.Threading;

namespace Elvera.Common.Abstractions
{
    /// <summary>
    /// IGlobalTimer over System.Threading.Timer: callbacks run on the thread pool.
    /// </summary>
    public sealed class GlobalTimer : IGlobalTimer
    {
        public IDisposable LaunchTimer(TimerCallback callback, object state, TimeSpan dueTime, TimeSpan period) =>
            new Timer(callback, state, dueTime, period);
    }
}
