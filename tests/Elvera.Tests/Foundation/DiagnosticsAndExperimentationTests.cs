using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using Elvera.Common.Diagnostics;
using Elvera.Common.Diagnostics.Formats;
using Elvera.Desktop.Experimentation.Framework;
using Xunit;

namespace Elvera.Tests.Foundation
{
    public class DiagnosticsAndExperimentationTests
    {
        [Fact]
        public void FinishedMeasurementsReachListenersAndTheTraceFiles()
        {
            var csv = new MemoryStream();
            var finished = new List<TimingAggregator.Measurement>();
            var aggregator = new TimingAggregator(new CsvTraceFileWriter(csv, ownsStream: false));
            aggregator.MeasurementFinished += finished.Add;

            var metadata = new Dictionary<string, object>();
            var timing = aggregator.BeginMeasurement(new SimpleMeasurementDescriptor("paste"), metadata);
            metadata["waitTime"] = TimeSpan.FromMilliseconds(2);
            aggregator.EndMeasurement(timing);
            using (aggregator.MeasureScope<DiagnosticsAndExperimentationTests>("ReadText", isExternal: true))
            {
            }

            var line = Encoding.UTF8.GetString(csv.ToArray()).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)[0].Split(',');
            Assert.Equal("\"paste\"", line[0]);
            Assert.Equal("2", line[4]);
            Assert.True(double.Parse(line[3], System.Globalization.CultureInfo.InvariantCulture) >= 2);
            Assert.Equal(TimeSpan.FromMilliseconds(2), finished[0].WaitingTime);
            Assert.Equal(MeasurementType.ExternalMsAa, finished[1].Type);

            var directory = Path.Combine(Path.GetTempPath(), "elvera-trace-" + Guid.NewGuid());
            Directory.CreateDirectory(directory);
            try
            {
                var factory = new TraceFileWriterFactory(new Lazy<string>(() => directory), new DateTime(2026, 1, 2, 3, 4, 5));
                using (var writer = factory.CreateWriter())
                {
                    var traced = new TimingAggregator(writer);
                    traced.EndMeasurement(traced.BeginMeasurement(MeasurementDescriptor.FromMethod("IA2", typeof(string), "Read", true)));
                    traced.EndMeasurement(traced.BeginMeasurement(new SimpleMeasurementDescriptor("second")));
                }

                using var trace = JsonDocument.Parse(File.ReadAllText(Path.Combine(directory, "2026-01-02-03-04-05.json")));
                Assert.Equal(new[] { "IA2String.Read", "second" },
                    trace.RootElement.EnumerateArray().Select(e => e.GetProperty("name").GetString()));
                Assert.Equal("X", trace.RootElement[0].GetProperty("ph").GetString());
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }

        [Fact]
        public void ASecondTraceFromTheSameFactoryReplacesTheWholeFile()
        {
            var directory = Path.Combine(Path.GetTempPath(), "elvera-trace-" + Guid.NewGuid());
            Directory.CreateDirectory(directory);
            try
            {
                var factory = new TraceFileWriterFactory(new Lazy<string>(() => directory), new DateTime(2026, 1, 2, 3, 4, 5));
                foreach (var names in new[] { new[] { "first", "second", "third" }, new[] { "last" } })
                {
                    using (var writer = factory.CreateWriter())
                    {
                        var traced = new TimingAggregator(writer);
                        foreach (var name in names)
                            traced.EndMeasurement(traced.BeginMeasurement(new SimpleMeasurementDescriptor(name)));
                    }
                }

                using var trace = JsonDocument.Parse(File.ReadAllText(Path.Combine(directory, "2026-01-02-03-04-05.json")));
                Assert.Equal(new[] { "last" }, trace.RootElement.EnumerateArray().Select(e => e.GetProperty("name").GetString()));
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }

        private sealed class Names
        {
            public string First => "exp-a";
            public string Second => "exp-b";
            public string Repeat => "exp-a";
            public int NotAName => 1;
        }

        [Fact]
        public void DuplicateExperimentationNamesAreReported()
        {
            var collector = new ExperimentationNameCollector();
            var duplicates = new List<(string, string)>();
            collector.DuplicateNameFound += (_, duplicate) => duplicates.Add(duplicate);

            collector.CollectFromStringProperties(new Names());

            Assert.Equal(new[] { ("Repeat", "exp-a") }, duplicates);
            Assert.Equal(new[] { "exp-a", "exp-b" }, collector.Names.OrderBy(n => n));
        }
    }
}
