/*
 * Issues timing tokens that pair a sequential id with a Stopwatch start timestamp and a caller's
 * struct descriptor; a token from StartMeasurement is later handed to EndMeasurement.
 */
using System.Diagnostics;
using System.Threading;

namespace Elvera.Utils
{
    public class TimingAggregator<TMeasurementDescriptor>
        where TMeasurementDescriptor : struct
    {
        public TimingId<TMeasurementDescriptor> StartMeasurement(TMeasurementDescriptor descriptor)
        {
            // Interlocked.Increment gives concurrent callers distinct ids; the first is 1, since
            // the counter starts at 0.
            return new TimingId<TMeasurementDescriptor>(Interlocked.Increment(ref _id), Stopwatch.GetTimestamp(), descriptor);
        }

        public void EndMeasurement(TimingId<TMeasurementDescriptor> id)
        {
        }

        private int _id;
    }

    public readonly struct TimingId<TTimingDescriptor>
    {
        internal TimingId(int id, long startTime, TTimingDescriptor descriptor)
        {
            Id = id;
            StartTime = startTime;
            Descriptor = descriptor;
        }

        internal int Id { get; }
        public long StartTime { get; }
        public TTimingDescriptor Descriptor { get; }
    }
}
