/*
 * Watches the snapshot directory for trigger files and runs one memory measurement for each
 * trigger file that is created. The measurement's result is written as an indented JSON file back
 * into the same directory. The constructor makes sure the directory exists and starts the watcher.
 * The event handler reads the trigger file's optional JSON to pick the measurement type, runs the
 * matching Measure method under a lock and writes the result. If the handler fails, it tries to
 * write an error result instead. Dispose stops and releases the watcher, and the finalizer calls
 * Dispose if it was never called.
 */
namespace Elvera.MemoryMeasurements.Server
{
    using System;
    using System.Diagnostics;
    using System.Text.Json;
    using Elvera.Common.Logging;
    using Elvera.Utils.MemoryMeasurements;
    using System.IO;

    public sealed class MemoryMeasurementServer : IDisposable
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<MemoryMeasurementServer>();
        /// <summary>
        /// Raises only Created events, and only for names matching TriggerFilePattern, so changes
        /// to existing files do not start a measurement.
        /// </summary>
        private readonly FileSystemWatcher _memoryMeasurementWatcher;
        /// <summary>
        /// Written under _disposeLock but read without it in the event handler, which only uses it
        /// as an early exit.
        /// </summary>
        private bool _disposed;
        private readonly object _disposeLock = new object();
        /// <summary>
        /// Separate from _disposeLock, so Dispose does not wait for a measurement that is still
        /// running.
        /// </summary>
        private readonly object _measurementLock = new object();

        public MemoryMeasurementServer()
        {
            // The directory must exist before the watcher is built, because the FileSystemWatcher
            // constructor throws for a missing path.
            if (!Directory.Exists(MemoryMeasurementConstants.SnapshotDirectory))
            {
                Directory.CreateDirectory(MemoryMeasurementConstants.SnapshotDirectory);
            }

            _memoryMeasurementWatcher = new FileSystemWatcher(
                MemoryMeasurementConstants.SnapshotDirectory,
                MemoryMeasurementConstants.TriggerFilePattern);
            // Subscribes before EnableRaisingEvents is set, so no trigger created after start-up
            // is missed by the handler.
            _memoryMeasurementWatcher.Created += this.OnMemoryMeasurementTriggered;
            _memoryMeasurementWatcher.EnableRaisingEvents = true;

            _logger.Info($"Memory measurement trigger started in: {MemoryMeasurementConstants.SnapshotDirectory}");
        }

        public void Dispose()
        {
            lock (_disposeLock)
            {
                if (!_disposed)
                {
                    try
                    {
                        // Events are switched off before unsubscribing, so no new callbacks are
                        // queued while the watcher is torn down.
                        _memoryMeasurementWatcher.EnableRaisingEvents = false;
                        _memoryMeasurementWatcher.Created -= this.OnMemoryMeasurementTriggered;
                        _memoryMeasurementWatcher?.Dispose();
                        _logger.Info("Memory measurement trigger stopped");
                    }
                    catch (Exception ex)
                    {
                        // A failure here is only logged, and _disposed is still set below, so a
                        // failed disposal is not retried by a later call or by the finalizer.
                        _logger.Info($"Error during memory measurement trigger disposal: {ex}");
                    }

                    _disposed = true;
                }
            }

            // The finalizer would only call Dispose again, so it is suppressed once Dispose has
            // run.
            GC.SuppressFinalize(this);
        }

        private void OnMemoryMeasurementTriggered(object sender, FileSystemEventArgs e)
        {
            // Checked outside any lock: an event that passed this check just before Dispose can
            // still run its measurement.
            if (_disposed)
            {
                return;
            }

            // FileSystemWatcher raises events on thread-pool threads, so this lock makes
            // simultaneous triggers run one after another.
            lock (_measurementLock)
            {
                try
                {
                    _logger.Info($"Memory measurement trigger detected file: {e.FullPath}");

                    // Wait for file to be fully written
                    if (!MemoryMeasurementUtil.WaitForFileReady(e.FullPath, TimeSpan.FromSeconds(5)))
                    {
                        _logger.Warn($"Timeout waiting for trigger file to be ready: {e.FullPath}");
                        // On timeout no result file is written, and the trigger file is left
                        // unread.
                        return;
                    }

                    // Read the trigger file to determine measurement type
                    var triggerContent = File.ReadAllText(e.FullPath);
                    // Default used when the file is empty or whitespace, when the JSON is the
                    // literal null, or when parsing fails below.
                    MemoryMeasurementType? measurementType = MemoryMeasurementType.SessionInstances;
                    
                    if (!string.IsNullOrWhiteSpace(triggerContent))
                    {
                        try
                        {
                            var triggerRequest = System.Text.Json.JsonSerializer.Deserialize<MemoryMeasurementRequest>(triggerContent);
                            measurementType = triggerRequest?.Type ?? MemoryMeasurementType.SessionInstances;
                        }
                        catch (System.Text.Json.JsonException)
                        {
                            // Only JSON syntax errors fall back to the default; other read or
                            // deserialize exceptions go to the outer catch and produce an error
                            // file.
                            _logger.Warn("Failed to parse trigger file as JSON, using default SessionInstances");
                        }
                    }

                    _logger.Info($"Executing {measurementType} measurement");

                    // A type value outside the four handled cases throws here, which the outer
                    // catch turns into an error result file.
                    MemoryMeasurementResult result = measurementType switch
                    {
                        MemoryMeasurementType.QuickProcessMemory => MeasureQuickProcessMemory(),
                        MemoryMeasurementType.SessionInstances => MeasureSessionInstances(),
                        MemoryMeasurementType.DetailedHeapAnalysis => MeasureDetailedHeapAnalysis(),
                        MemoryMeasurementType.FullSnapshot => MeasureFullSnapshot(),
                        _ => throw new ArgumentException($"Unknown measurement type: {measurementType}")
                    };

                    _logger.Info($"{measurementType} measurement completed");

                    // Log result details before serialization
                    if (result != null)
                    {
                        _logger.Info($"Result: Type={result.Type}, ProcessMemory={result.ProcessMemoryBytes}, TypeCounts={result.TypeCounts?.Count.ToString() ?? "null"}, ErrorMessage={(string.IsNullOrEmpty(result.ErrorMessage) ? "none" : "present")}");
                    }
                    else
                    {
                        _logger.Warn("Measurement returned null result!");
                    }

                    // A null result still serializes, to the JSON text null, so a file is written
                    // even when the measurement returned nothing.
                    var jsonResult = System.Text.Json.JsonSerializer.Serialize(result, new System.Text.Json.JsonSerializerOptions { WriteIndented = true });
                    // The name carries the UTC time down to milliseconds.
                    var outputFile = Path.Combine(MemoryMeasurementConstants.SnapshotDirectory,
                        $"snapshot_memory_measurement_{DateTime.UtcNow:yyyy_MM_dd_hh_mm_ss_fff}.json");
                    File.WriteAllText(outputFile, jsonResult);
                    _logger.Info($"Memory snapshot file created: {outputFile}");
                }
                catch (Exception ex)
                {
                    _logger.Error($"Error during memory measurement: {ex}");

                    // Try to write an error result
                    try
                    {
                        // The error file is tagged QuickProcessMemory whatever type was requested;
                        // ErrorMessage holds the full exception text.
                        var errorResult = new MemoryMeasurementResult()
                        {
                            Type = MemoryMeasurementType.QuickProcessMemory,
                            Timestamp = DateTime.UtcNow,
                            ProcessMemoryBytes = GetProcessMemoryBytes(),
                            ErrorMessage = ex.ToString()
                        };
                        var jsonError = System.Text.Json.JsonSerializer.Serialize(errorResult, new System.Text.Json.JsonSerializerOptions { WriteIndented = true });
                        var errorFile = Path.Combine(MemoryMeasurementConstants.SnapshotDirectory,
                            $"snapshot_memory_measurement_{DateTime.UtcNow:yyyy_MM_dd_hh_mm_ss_fff}.json");
                        File.WriteAllText(errorFile, jsonError);
                    }
                    catch (Exception writeEx)
                    {
                        // If even the error file cannot be written, the failure is only logged and
                        // no file is produced for this trigger.
                        _logger.Error($"Failed to write error result: {writeEx}");
                    }
                }
            }
        }

        private long GetProcessMemoryBytes()
        {
            try
            {
                using var proc = Process.GetCurrentProcess();
                // WorkingSet64 is the physical memory currently mapped to the process, in bytes;
                // the using statement releases the Process handle.
                return proc.WorkingSet64;
            }
            catch (Exception ex)
            {
                _logger.Error($"Failed to get process memory: {ex}");
                // A value of 0 in any result means the working set could not be read, not that the
                // process uses no memory.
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

        private MemoryMeasurementResult MeasureSessionInstances()
        {
            try
            {
                _logger.Info("Calling Measurements.GetSessionRelatedInstancesJson()");
                var sessionInfoJson = Measurements.GetSessionRelatedInstancesJson();
                _logger.Info($"GetSessionRelatedInstancesJson returned: {(string.IsNullOrEmpty(sessionInfoJson) ? "empty" : $"{sessionInfoJson.Length} chars")}");
                
                // The returned JSON is parsed into the nested Measurements result type, and then
                // only TypeCounts and ErrorMessage are copied across. A null string makes
                // Deserialize throw ArgumentNullException, and an empty one throws JsonException;
                // both land in the catch below.
                var tempResult = System.Text.Json.JsonSerializer.Deserialize<Measurements.MemoryMeasurementResult>(sessionInfoJson);
                _logger.Info($"Deserialized tempResult: TypeCounts={tempResult?.TypeCounts?.Count.ToString() ?? "null"}");

                // If the JSON was the literal null, tempResult is null, so TypeCounts and
                // ErrorMessage stay null and the result carries only the working set.
                var result = new MemoryMeasurementResult
                {
                    Type = MemoryMeasurementType.SessionInstances,
                    Timestamp = DateTime.UtcNow,
                    ProcessMemoryBytes = GetProcessMemoryBytes(),
                    TypeCounts = tempResult?.TypeCounts,
                    ErrorMessage = tempResult?.ErrorMessage
                };
                _logger.Info($"Returning SessionInstances result with TypeCounts={result.TypeCounts?.Count.ToString() ?? "null"}");
                return result;
            }
            catch (Exception ex)
            {
                _logger.Error($"Error during SessionInstances measurement: {ex}");
                // Returns an error result instead of rethrowing, so the handler writes a normal
                // SessionInstances file whose ErrorMessage explains the failure.
                return new MemoryMeasurementResult
                {
                    Type = MemoryMeasurementType.SessionInstances,
                    Timestamp = DateTime.UtcNow,
                    ProcessMemoryBytes = GetProcessMemoryBytes(),
                    ErrorMessage = ex.ToString()
                };
            }
        }

        private MemoryMeasurementResult MeasureDetailedHeapAnalysis()
        {
            _logger.Error("DetailedHeapAnalysis requires MEMORY_PROFILING build");
            // Not a measurement: it returns a result with only the working set and a fixed error
            // message, logged at Error level.
            return new MemoryMeasurementResult
            {
                Type = MemoryMeasurementType.DetailedHeapAnalysis,
                Timestamp = DateTime.UtcNow,
                ProcessMemoryBytes = GetProcessMemoryBytes(),
                ErrorMessage = "DotMemory profiling is not enabled in this build"
            };
        }

        private MemoryMeasurementResult MeasureFullSnapshot()
        {
            _logger.Error("FullSnapshot requires MEMORY_PROFILING build");
            // Same placeholder shape as DetailedHeapAnalysis, tagged FullSnapshot.
            return new MemoryMeasurementResult
            {
                Type = MemoryMeasurementType.FullSnapshot,
                Timestamp = DateTime.UtcNow,
                ProcessMemoryBytes = GetProcessMemoryBytes(),
                ErrorMessage = "DotMemory profiling is not enabled in this build"
            };
        }

        ~MemoryMeasurementServer()
        {
            // Reached only when Dispose was never called, since Dispose suppresses finalization.
            this.Dispose();
        }
    }
}
