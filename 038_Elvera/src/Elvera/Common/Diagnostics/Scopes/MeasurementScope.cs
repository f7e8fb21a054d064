using System;

namespace Elvera.Common.Diagnostics
{
    /// <summary>
    /// A measurement of a method; disposing it ends the measurement.
    /// </summary>
    public readonly struct MeasurementScope : IDisposable
    {
        private readonly ITimingAggregator _aggregator;
        private readonly TimingId<MeasurementDescriptor> _timing;

        internal MeasurementScope(ITimingAggregator aggregator, TimingId<MeasurementDescriptor> timing)
        {
            _aggregator = aggregator;
            _timing = timing;
        }

        public void Dispose() => _aggregator?.EndMeasurement(_timing);
    }
}
