using System;
using System.Reactive.Linq;

namespace Elvera.Common.Parallel
{
    public static class SchedulerSets
    {
        /// <summary>
        /// Throttle on the globals' scheduler: a value passes once the source was quiet for
        /// dueTime.
        /// </summary>
        public static IObservable<T> Throttle<T>(this IObservable<T> source, IObservableGlobals globals, TimeSpan dueTime) =>
            source.Throttle(dueTime, globals.Scheduler);
    }
}
