/*
 * Immutable record of garbage-collector figures: heap sizes per generation and for the large
 * object heap, collection counts per generation, and total allocated bytes, carried in
 * MemoryMeasurementResult.GCStatistics.
 */
namespace Elvera.Utils.MemoryMeasurements
{
    public record GCStatistics
    {
        public long TotalHeapBytes { get; init; }
        public long Gen0HeapBytes { get; init; }
        public long Gen1HeapBytes { get; init; }
        public long Gen2HeapBytes { get; init; }
        public long LargeObjectHeapBytes { get; init; }
        public int Gen0CollectionCount { get; init; }
        public int Gen1CollectionCount { get; init; }
        public int Gen2CollectionCount { get; init; }
        public long TotalAllocatedBytes { get; init; }
    }
}
