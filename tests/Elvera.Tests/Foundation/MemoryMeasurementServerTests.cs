using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using Elvera.MemoryMeasurements;
using Elvera.MemoryMeasurements.Server;
using Xunit;

namespace Elvera.Tests.Foundation
{
    public class MemoryMeasurementServerTests
    {
        [Fact]
        public void EachTriggerFileGetsASnapshotOfTheRequestedMeasurement()
        {
            using var server = new MemoryMeasurementServer();
            var directory = MemoryMeasurementConstants.SnapshotDirectory;

            using (var quick = Measure(directory, "{\"Type\":0}"))
            {
                Assert.Equal(0, quick.RootElement.GetProperty("Type").GetInt32());
                Assert.True(quick.RootElement.GetProperty("ProcessMemoryBytes").GetInt64() > 0);
                Assert.Equal(JsonValueKind.Null, quick.RootElement.GetProperty("ErrorMessage").ValueKind);
            }

            // Text that is not JSON falls back to the session-instances measurement.
            using (var session = Measure(directory, "not json"))
            {
                Assert.Equal(1, session.RootElement.GetProperty("Type").GetInt32());
                Assert.Empty(session.RootElement.GetProperty("TypeCounts").EnumerateObject());
            }

            // A type with no measurement gives an error snapshot.
            using (var unknown = Measure(directory, "{\"Type\":7}"))
            {
                Assert.Contains("Unknown measurement type", unknown.RootElement.GetProperty("ErrorMessage").GetString());
            }
        }

        private static JsonDocument Measure(string directory, string request)
        {
            var existing = Directory.GetFiles(directory, MemoryMeasurementConstants.SnapshotFilePattern);
            var trigger = Path.Combine(directory, MemoryMeasurementConstants.TriggerFilePrefix + Guid.NewGuid() + ".txt");
            // Written beside the folder and moved in, so that the watcher never sees the file
            // before its text is in it (Mono's file sharing does not hold the reader back).
            var written = Path.GetTempFileName();
            File.WriteAllText(written, request);
            File.Move(written, trigger);
            try
            {
                for (var i = 0; i < 200; i++)
                {
                    var created = Directory.GetFiles(directory, MemoryMeasurementConstants.SnapshotFilePattern).Except(existing).ToArray();
                    if (created.Length > 0)
                    {
                        Thread.Sleep(100);
                        var json = File.ReadAllText(created[0]);
                        File.Delete(created[0]);
                        return JsonDocument.Parse(json);
                    }

                    Thread.Sleep(50);
                }

                throw new TimeoutException("no snapshot for " + request);
            }
            finally
            {
                File.Delete(trigger);
            }
        }
    }
}
