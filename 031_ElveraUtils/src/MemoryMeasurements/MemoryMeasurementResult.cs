/*
 * Record serialized into each snapshot file; the nullable members stay null unless a measurement
 * fills them, and ErrorMessage holds any failure text.
 */
using System;
using System.Collections.Generic;

namespace Elvera.Utils.MemoryMeasurements
{
	public record MemoryMeasurementResult
	{
		public MemoryMeasurementType Type { get; init; }
		public DateTime Timestamp { get; init; }
		public long ProcessMemoryBytes { get; init; }
		public Dictionary<string, TypeMemoryData>? TypeCounts { get; init; }
		public GCStatistics? GCStatistics { get; init; }
		public string? SnapshotFilePath { get; init; }
		public string? ErrorMessage { get; init; }
	}
}
