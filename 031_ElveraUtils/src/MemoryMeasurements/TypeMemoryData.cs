/*
 * Object count and byte size for one type, stored as a value in
 * MemoryMeasurementResult.TypeCounts.
 */
namespace Elvera.Utils.MemoryMeasurements
{
	public record TypeMemoryData
	{
		public int ObjectCount { get; init; }
		public long SizeInBytes { get; init; }
	}
}
