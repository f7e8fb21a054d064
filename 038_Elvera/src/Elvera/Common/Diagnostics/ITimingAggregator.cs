using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Elvera.Common.Diagnostics
{
    /// <summary>
    /// Times spans of work: each begun measurement is ended with the id it returned.
    /// </summary>
    public interface ITimingAggregator
    {
        /// <summary>
        /// The metadata may still be changed until the measurement ends, e.g. to add "waitTime"
        /// (a TimeSpan spent waiting) or "context".
        /// </summary>
        TimingId<T> BeginMeasurement<T>(T descriptor, IDictionary<string, object> metadata = null) where T : struct;

        void EndMeasurement<T>(TimingId<T> timing) where T : struct;

        /// <summary>
        /// Times the given method of TSource until the scope is disposed.
        /// </summary>
        MeasurementScope MeasureScope<TSource>(string methodName, bool isExternal);

        /// <summary>
        /// Times the calling method of TSource until the scope is disposed.
        /// </summary>
        MeasurementScope MeasureCurrentScope<TSource>([CallerMemberName] string methodName = null);
    }
}
