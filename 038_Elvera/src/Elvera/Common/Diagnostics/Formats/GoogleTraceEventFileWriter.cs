using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Elvera.Common.Diagnostics.Formats
{
    /// <summary>
    /// Writes measurements in the trace event format that Chrome's trace viewer reads: a JSON array
    /// of complete ("X") events, times in microseconds. The array is closed on Dispose.
    /// </summary>
    public sealed class GoogleTraceEventFileWriter : ITraceFileWriter
    {
        private readonly Stream _stream;
        private readonly bool _ownsStream;
        private readonly int _processId;
        private bool _hasEvents;

        public GoogleTraceEventFileWriter(Stream outputStream, bool ownsStream = true)
        {
            _stream = outputStream;
            _ownsStream = ownsStream;
            using (var process = System.Diagnostics.Process.GetCurrentProcess())
            {
                _processId = process.Id;
            }

            Write("[");
        }

        public void WriteMeasurement(TimingAggregator.Measurement<ValueType> measurement)
        {
            var traceEvent = new Dictionary<string, object>
            {
                { "name", measurement.Descriptor?.ToString() },
                { "cat", measurement.Type.ToString() },
                { "ph", "X" },
                { "ts", ToMicroseconds(measurement.Timestamp.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)) },
                { "dur", ToMicroseconds(measurement.Elapsed) },
                { "pid", _processId },
                { "tid", measurement.ThreadName },
                { "args", new Dictionary<string, object> { { "waitingMs", measurement.WaitingTime.TotalMilliseconds } } },
            };
            Write((_hasEvents ? "," : string.Empty) + Environment.NewLine + JsonSerializer.Serialize(traceEvent));
            _hasEvents = true;
        }

        public void Dispose()
        {
            Write(Environment.NewLine + "]");
            _stream.Flush();
            if (_ownsStream)
            {
                _stream.Dispose();
            }
        }

        private static long ToMicroseconds(TimeSpan time) => time.Ticks / 10;

        private void Write(string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            _stream.Write(bytes, 0, bytes.Length);
        }
    }
}
