/*
 * Turns each timing measurement into one UTF-8 CSV row written straight to the stream, without a
 * header; the stream is disposed only if the writer owns it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Elvera.Common.Diagnostics.Formats
{
    public sealed class CsvTraceFileWriter : ITraceFileWriter
    {
        private readonly Stream _stream;
        /// <summary>
        /// When false, Dispose leaves the stream open for the caller.
        /// </summary>
        private readonly bool _ownsStream;

        public CsvTraceFileWriter(Stream outputStream, bool ownsStream = true)
        {
            _stream = outputStream;
            _ownsStream = ownsStream;
        }

        public void Dispose()
        {
            if (_ownsStream)
            {
                _stream.Dispose();
            }
        }

        public void WriteMeasurement(TimingAggregator.Measurement<ValueType> measurement)
        {
            var line = MeasurementToLine(measurement);
            var bytes = Encoding.UTF8.GetBytes(line);
            _stream.Write(bytes, 0, bytes.Length);
        }

        private static string MeasurementToLine(TimingAggregator.Measurement<ValueType> measurementToWrite)
        {
            // Ticks become fractional milliseconds, e.g. 15000 ticks gives 1.5.
            var activeMs = measurementToWrite.Elapsed.Ticks / (double)TimeSpan.TicksPerMillisecond;
            var waitingMs = measurementToWrite.WaitingTime.TotalMilliseconds;
            // Column four is active plus waiting time: 1.5 active and 2 waiting gives 3.5.
            var total = activeMs + waitingMs;
            // Invariant culture keeps decimal points as periods so they never clash with the comma
            // separators.
            var line = string.Format(CultureInfo.InvariantCulture, "\"{0}\",\"{1}\",{2:yyyy-MM-dd HH:mm:ss.fff},{3},{4}{5}",
                measurementToWrite.Descriptor, measurementToWrite.ThreadName, measurementToWrite.Timestamp, total, waitingMs, Environment.NewLine);
            return line;
        }
    }
}
