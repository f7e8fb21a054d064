using System;
using System.Collections.Generic;

namespace Elvera.Services.Felog.Femetrics.Memory;

/// <summary>
/// Reads the managed heap of this process for an abnormal-memory report.
/// </summary>
public sealed class HeapAnalyzer
{
    private const long _bytesInMegaByte = 1024 * 1024;
    private readonly uint _abnormalThresholdInMegaBytes;

    public HeapAnalyzer(uint abnormalThresholdInMegaBytes)
    {
        _abnormalThresholdInMegaBytes = abnormalThresholdInMegaBytes;
    }

    public HeapAnalysisResult AnalyzeHeapByProcess() =>
        new HeapAnalysisResult(GC.GetTotalMemory(false) / _bytesInMegaByte, _abnormalThresholdInMegaBytes,
            GC.CollectionCount(0), GC.CollectionCount(1), GC.CollectionCount(2));
}

public sealed record HeapAnalysisResult(long ManagedHeapMb, uint AbnormalThresholdMb, int Gen0Collections, int Gen1Collections,
    int Gen2Collections)
{
    /// <summary>
    /// A new dictionary on each call, so the caller can add its own keys.
    /// </summary>
    public Dictionary<string, object> GetDictForInfoStorage() => new Dictionary<string, object>
    {
        { "ManagedHeapMb", ManagedHeapMb },
        { "AbnormalThresholdMb", AbnormalThresholdMb },
        { "Gen0Collections", Gen0Collections },
        { "Gen1Collections", Gen1Collections },
        { "Gen2Collections", Gen2Collections },
    };
}
