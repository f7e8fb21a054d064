using System;
using System.Threading;

namespace Elvera.Common.Abstractions
{
    /// <summary>
    /// Starts periodic callbacks; disposing the result stops them.
    /// </summary>
    public interface IGlobalTimer
    {
        IDisposable LaunchTimer(TimerCallback callback, object state, TimeSpan dueTime, TimeSpan period);
    }
}
