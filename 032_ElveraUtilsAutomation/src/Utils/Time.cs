using System;
using System.Diagnostics;

namespace Elvera.Utils.Automation.Utils
{
    public static class Time
    {
        /// <summary>
        /// Runs func and hands its duration to action before returning its result.
        /// </summary>
        public static T Measure<T>(Func<T> func, Action<TimeSpan> action)
        {
            var stopwatch = Stopwatch.StartNew();
            var result = func();
            action(stopwatch.Elapsed);
            return result;
        }
    }
}
