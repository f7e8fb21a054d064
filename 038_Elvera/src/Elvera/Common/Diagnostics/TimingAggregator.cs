using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using Elvera.Common.Diagnostics.Formats;
using LanguageExt;

namespace Elvera.Common.Diagnostics
{
    /// <summary>
    /// Times measurements; each one that ends is raised through MeasurementFinished and written to
    /// the trace file, when there is one.
    /// </summary>
    public class TimingAggregator : ITimingAggregator
    {
        private const string _waitTimeKey = "waitTime";
        private const string _contextKey = "context";

        private readonly ITraceFileWriter _traceFileWriter;
        private readonly object _writerLock = new object();
        private int _lastId;

        public TimingAggregator(ITraceFileWriter traceFileWriter = null)
        {
            _traceFileWriter = traceFileWriter;
        }

        public event Action<Measurement> MeasurementFinished;

        public TimingId<T> BeginMeasurement<T>(T descriptor, IDictionary<string, object> metadata = null) where T : struct =>
            new TimingId<T>(Interlocked.Increment(ref _lastId), Stopwatch.GetTimestamp(), metadata ?? new Dictionary<string, object>(),
                descriptor);

        public void EndMeasurement<T>(TimingId<T> timing) where T : struct
        {
            var elapsedTicks = Stopwatch.GetTimestamp() - timing.StartTime;
            var elapsed = TimeSpan.FromTicks((long)(elapsedTicks * ((double)TimeSpan.TicksPerSecond / Stopwatch.Frequency)));
            var descriptor = timing.Descriptor is MeasurementDescriptor method ? method : default(MeasurementDescriptor?);
            var measurement = new Measurement<ValueType>(timing.Descriptor, elapsed, DateTime.Now - elapsed,
                Thread.CurrentThread.Name ?? Thread.CurrentThread.ManagedThreadId.ToString(), timing.Metadata,
                descriptor?.MeasurementType ?? MeasurementType.Local, descriptor?.Prefix ?? string.Empty);

            MeasurementFinished?.Invoke(measurement);
            if (_traceFileWriter != null)
            {
                lock (_writerLock)
                {
                    _traceFileWriter.WriteMeasurement(measurement);
                }
            }
        }

        public MeasurementScope MeasureScope<TSource>(string methodName, bool isExternal) =>
            new MeasurementScope(this, BeginMeasurement(MeasurementDescriptor.FromMethod(string.Empty, typeof(TSource), methodName, isExternal)));

        public MeasurementScope MeasureCurrentScope<TSource>([CallerMemberName] string methodName = null) =>
            MeasureScope<TSource>(methodName, false);

        /// <summary>
        /// One ended measurement. Elapsed is the measured span; WaitingTime is the "waitTime" the
        /// measured code put in the metadata.
        /// </summary>
        public class Measurement
        {
            private readonly IDictionary<string, object> _metadata;

            protected Measurement(TimeSpan elapsed, DateTime timestamp, string threadName, IDictionary<string, object> metadata,
                MeasurementType type, string prefix)
            {
                Elapsed = elapsed;
                Timestamp = timestamp;
                ThreadName = threadName;
                _metadata = metadata;
                Type = type;
                Prefix = prefix;
            }

            public TimeSpan Elapsed { get; }

            /// <summary>
            /// When the measurement began, local time.
            /// </summary>
            public DateTime Timestamp { get; }

            public string ThreadName { get; }

            public MeasurementType Type { get; }

            public string Prefix { get; }

            public TimeSpan WaitingTime => GetMetadataValue<TimeSpan>(_waitTimeKey);

            public Option<string> Context => Prelude.Optional(GetMetadataValue<string>(_contextKey));

            /// <summary>
            /// default(T) when the key is missing or holds another type.
            /// </summary>
            public T GetMetadataValue<T>(string key) =>
                _metadata != null && _metadata.TryGetValue(key, out var value) && value is T typed ? typed : default;
        }

        public sealed class Measurement<TDescriptor> : Measurement
        {
            public Measurement(TDescriptor descriptor, TimeSpan elapsed, DateTime timestamp, string threadName,
                IDictionary<string, object> metadata, MeasurementType type, string prefix)
                : base(elapsed, timestamp, threadName, metadata, type, prefix)
            {
                Descriptor = descriptor;
            }

            public TDescriptor Descriptor { get; }
        }
    }
}
