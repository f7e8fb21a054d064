/*
 * Ends a timing measurement when disposed, so wrapping measured code in a using block reports the
 * end to the aggregator.
 */
using System;

namespace Elvera.Common.Diagnostics
{
    public readonly struct MeasurementScope<T> : IDisposable where T : struct
    {
        private readonly ITimingAggregator _aggregator;
        private readonly TimingId<T> _timing;

        internal MeasurementScope(ITimingAggregator aggregator, TimingId<T> timing)
        {
            _aggregator = aggregator;
            _timing = timing;
        }

        public void Dispose() { _aggregator.EndMeasurement(_timing); }
    }
}
