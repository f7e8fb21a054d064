using System;
using System.Collections.Generic;

namespace Elvera.Common.Diagnostics
{
    /// <summary>
    /// Describes measurement attempt. This struct is generated on each <see cref="ITimingAggregator.BeginMeasurement{T}"/> 
    /// call and returned from it. This struct should be used in measurement finalization call (<see cref="ITimingAggregator.EndMeasurement{T}"/>)
    /// Primary respossibility of this class is to ensure finalization of proper timing, and hence, prevent possible mismatch
    /// either ID or T.
    /// </summary>
    /// <typeparam name="TTimingDescriptor">
    /// Type of descriptor. Must inherit <see cref="ITimingDescriptor"/> interface, but because
    /// class impose unnecessary allocations, struct constraint is used.
    /// </typeparam>
    public struct TimingId<TTimingDescriptor> where TTimingDescriptor : struct
    {
        /// <summary>
        /// Internal constructor, so only this assembly can create a timing with its id and start
        /// time.
        /// </summary>
        internal TimingId(int id, long startTime, IDictionary<string, object> metadata, TTimingDescriptor descriptor)
        {
            Id = id;
            StartTime = startTime;
            Descriptor = descriptor;
            // The dictionary reference is stored as given, so later changes made through it show
            // up here.
            Metadata = metadata;
        }

        /// <summary>
        /// Raw timestamp of measurement start.
        /// </summary>
        public long StartTime { get; }

        public IDictionary<string, object> Metadata { get; }

        public TTimingDescriptor Descriptor { get; }

        /// <summary>
        /// Internal id used to match this value to its measurement, hidden from outside callers.
        /// </summary>
        internal int Id { get; }
    }
}
