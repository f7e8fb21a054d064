using System;

namespace Elvera.Common.Diagnostics.Formats
{
    /// <summary>
    /// Writes ended measurements to a trace file; disposing finishes the file.
    /// </summary>
    public interface ITraceFileWriter : IDisposable
    {
        void WriteMeasurement(TimingAggregator.Measurement<ValueType> measurement);
    }
}
