/*
 * Runs a file-driven memory measurement service over a TEMP folder under the working directory,
 * which the constructor creates and then watches for new trigger_memory_measurement_*.txt files.
 * Each trigger is handled under a lock. The handler waits until the writer releases the file and
 * reads an optional JSON MemoryMeasurementRequest to pick the measurement. It then writes the
 * resulting MemoryMeasurementResult as indented JSON to a timestamped snapshot file in the same
 * folder, and turns any failure into an error snapshot. Dispose, or the finalizer, detaches and
 * disposes the watcher once.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json;

using Elvera.Common.Logging;

namespace Elvera.Utils.MemoryMeasurements
{
    public class MemoryMeasurementServer : IDisposable
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<MemoryMeasurementServer>();
        private readonly FileSystemWatcher _memoryMeasurementWatcher;
        private readonly object _disposeLock = new();
        /// <summary>
        /// Watcher events arrive on thread-pool threads, so this lock keeps two trigger files from
        /// being measured and written at the same time.
        /// </summary>
        private readonly object _measurementLock = new();
        /// <summary>
        /// Set in Dispose's finally block, so a teardown that throws is not retried; the handler
        /// checks it to skip events that arrive late.
        /// </summary>
        private bool _disposed;

        // File prefixes for memory measurement communication
        private const string _triggerFilePrefix = "trigger_memory_measurement_";
        /// <summary>
        /// Snapshots use the .json extension, so writing them into the watched folder never matches
        /// the *.txt trigger filter and cannot start another measurement.
        /// </summary>
        private const string _snapshotFilePrefix = "snapshot_memory_measurement_";

        /// <summary>
        /// Resolved once, from the current directory at the moment the type is first used;
        /// Measurements writes into the same folder.
        /// </summary>
        public static string SnapshotDirectory { get; } = Path.Combine(Directory.GetCurrentDirectory(), "TEMP");

        public MemoryMeasurementServer()
        {
            if (!Directory.Exists(SnapshotDirectory))
            {
                Directory.CreateDirectory(SnapshotDirectory);
            }

            // Only Created events are handled, so a file renamed into the trigger pattern or
            // rewritten in place does not start a measurement.
            _memoryMeasurementWatcher = new FileSystemWatcher(SnapshotDirectory, $"{_triggerFilePrefix}*.txt");
            _memoryMeasurementWatcher.Created += OnMemoryMeasurementTriggered;
            _memoryMeasurementWatcher.EnableRaisingEvents = true;

            _logger.Info($"Memory measurement trigger started in: {SnapshotDirectory}");
        }

        public void Dispose()
        {
            lock (_disposeLock)
            {
                if (!_disposed)
                {
                    try
                    {
                        _memoryMeasurementWatcher.EnableRaisingEvents = false;
                        _memoryMeasurementWatcher.Created -= OnMemoryMeasurementTriggered;
                        _memoryMeasurementWatcher?.Dispose();

                        _logger.Info("Memory measurement trigger stopped");
                    }
                    catch (Exception ex)
                    {
                        _logger.Info($"Error during memory measurement trigger disposal: {ex}");
                    }
                    finally
                    {
                        _disposed = true;
                    }
                }
            }

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Each new trigger file yields one snapshot, either a result or an error result. The
        /// exceptions are a file that stays locked past the timeout and an error write that itself
        /// fails.
        /// </summary>
        private void OnMemoryMeasurementTriggered(object sender, FileSystemEventArgs e)
        {
            if (_disposed)
                return;

            lock (_measurementLock)
            {
                try
                {
                    // WaitForFileReady retries an exclusive open every 50 ms; if the writer holds
                    // the file for longer than 5 seconds, about 100 attempts, the trigger is
                    // dropped and no snapshot is written.
                    _logger.Info($"Memory measurement trigger detected file: {e.FullPath}");

                    // Wait for file to be ready
                    if (!MemoryMeasurementUtil.WaitForFileReady(e.FullPath, TimeSpan.FromSeconds(5)))
                    {
                        _logger.Warn($"Timeout waiting for trigger file to be ready: {e.FullPath}");
                        return;
                    }

                    // Read the trigger file to determine measurement type
                    string fileContent = File.ReadAllText(e.FullPath);
                    // This default stays when the content is empty, whitespace or not valid JSON;
                    // the JsonException is swallowed, so a plain-text trigger still gets measured.
                    MemoryMeasurementType measurementType = MemoryMeasurementType.QuickProcessMemory; // Default

                    // Try to parse file content as JSON measurement request
                    if (!string.IsNullOrWhiteSpace(fileContent))
                    {
                        try
                        {
                            // System.Text.Json matches names case-sensitively and reads enums as
                            // numbers by default. {"Type":3} selects FullSnapshot, and {} or
                            // {"type":3} leave SessionInstances. {"Type":"FullSnapshot"} throws
                            // JsonException and keeps QuickProcessMemory.
                            MemoryMeasurementRequest request = JsonSerializer.Deserialize<MemoryMeasurementRequest>(fileContent);
                            // If the content is the JSON literal null, request is null and this
                            // line throws; the outer catch turns that into an error snapshot.
                            measurementType = request.Type;
                        }
                        catch (JsonException)
                        {
                            // If not JSON, default to QuickProcessMemory
                            _logger.Warn("Failed to parse trigger file as JSON, using default SessionInstances");
                        }
                    }

                    // Any value outside the four named members reaches the switch's discard arm,
                    // for example a numeric Type of 7. Its ArgumentException is caught below and
                    // written as an error snapshot.
                    _logger.Info($"Executing {measurementType} measurement");

                    // Execute the measurement based on type
                    MemoryMeasurementResult result = measurementType switch
                    {
                        MemoryMeasurementType.QuickProcessMemory => MeasureQuickProcessMemory(),
                        MemoryMeasurementType.SessionInstances => MeasureSessionInstances(),
                        MemoryMeasurementType.DetailedHeapAnalysis => MeasureDetailedHeapAnalysis(),
                        MemoryMeasurementType.FullSnapshot => MeasureFullSnapshot(),
                        _ => throw new ArgumentException($"Unknown measurement type: {measurementType}")
                    };

                    _logger.Info($"{measurementType} measurement completed");

                    if (result != null)
                    {
                        _logger.Info($"Result: Type={result.Type}, ProcessMemory={result.ProcessMemoryBytes}, TypeCounts={result.TypeCounts?.Count.ToString() ?? "null"}, ErrorMessage={(string.IsNullOrEmpty(result.ErrorMessage) ? "none" : "present")}");
                    }
                    else
                    {
                        _logger.Warn("Measurement returned null result!");
                    }

                    // Write the measurement result as JSON snapshot
                    string resultJson = JsonSerializer.Serialize(result, new JsonSerializerOptions { WriteIndented = true });

                    string snapshotFileName = $"{_snapshotFilePrefix}{DateTime.UtcNow:yyyy_MM_dd_hh_mm_ss_fff}.json";
                    string snapshotFilePath = Path.Combine(SnapshotDirectory, snapshotFileName);
                    File.WriteAllText(snapshotFilePath, resultJson);

                    _logger.Info($"Memory snapshot file created: {snapshotFilePath}");
                }
                catch (Exception ex)
                {
                    // This catch covers reading, parsing, the switch, serialization and writing.
                    // The lock is still held, so the next trigger waits until the error snapshot
                    // has been attempted.
                    _logger.Error($"Error during memory measurement: {ex}");

                    // Write error result
                    try
                    {
                        // Whatever type was requested, the error result reports
                        // QuickProcessMemory, together with the current working set and the full
                        // exception text.
                        var errorResult = new MemoryMeasurementResult
                        {
                            Type = MemoryMeasurementType.QuickProcessMemory,
                            Timestamp = DateTime.UtcNow,
                            ProcessMemoryBytes = GetProcessMemoryBytes(),
                            ErrorMessage = ex.ToString()
                        };
                        string errorJson = JsonSerializer.Serialize(errorResult, new JsonSerializerOptions { WriteIndented = true });
                        string errorFileName = $"{_snapshotFilePrefix}{DateTime.UtcNow:yyyy_MM_dd_hh_mm_ss_fff}.json";
                        File.WriteAllText(Path.Combine(SnapshotDirectory, errorFileName), errorJson);
                    }
                    catch (Exception writeEx)
                    {
                        _logger.Error($"Failed to write error result: {writeEx}");
                    }
                }
            }
        }

        /// <summary>
        /// Returns the working set, the physical memory mapped to the process, or 0 when it cannot
        /// be read, so that a result can still be written; 0 then means unknown.
        /// </summary>
        private long GetProcessMemoryBytes()
        {
            try
            {
                using (var process = Process.GetCurrentProcess())
                {
                    return process.WorkingSet64;
                }
            }
            catch (Exception ex)
            {
                _logger.Error($"Failed to get process memory: {ex}");
                return 0;
            }
        }

        private MemoryMeasurementResult MeasureQuickProcessMemory()
        {
            return new MemoryMeasurementResult
            {
                Type = MemoryMeasurementType.QuickProcessMemory,
                Timestamp = DateTime.UtcNow,
                ProcessMemoryBytes = GetProcessMemoryBytes()
            };
        }

        /// <summary>
        /// This method and the two below report only the working set and set ErrorMessage to
        /// MEMORY_PROFILING not enabled. TypeCounts, GCStatistics and SnapshotFilePath stay null.
        /// </summary>
        private MemoryMeasurementResult MeasureSessionInstances()
        {
            return new MemoryMeasurementResult
            {
                Type = MemoryMeasurementType.SessionInstances,
                Timestamp = DateTime.UtcNow,
                ProcessMemoryBytes = GetProcessMemoryBytes(),
                ErrorMessage = "MEMORY_PROFILING not enabled"
            };
        }

        private MemoryMeasurementResult MeasureDetailedHeapAnalysis()
        {
            return new MemoryMeasurementResult
            {
                Type = MemoryMeasurementType.DetailedHeapAnalysis,
                Timestamp = DateTime.UtcNow,
                ProcessMemoryBytes = GetProcessMemoryBytes(),
                ErrorMessage = "MEMORY_PROFILING not enabled"
            };
        }

        private MemoryMeasurementResult MeasureFullSnapshot()
        {
            return new MemoryMeasurementResult
            {
                Type = MemoryMeasurementType.FullSnapshot,
                Timestamp = DateTime.UtcNow,
                ProcessMemoryBytes = GetProcessMemoryBytes(),
                ErrorMessage = "MEMORY_PROFILING not enabled"
            };
        }

        /// <summary>
        /// Runs the same teardown if Dispose was never called; Dispose calls GC.SuppressFinalize,
        /// so a server that was disposed explicitly skips this.
        /// </summary>
        ~MemoryMeasurementServer()
        {
            Dispose();
        }
    }
}
