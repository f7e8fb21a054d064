using System;
using System.Collections.Generic;
using LanguageExt;

namespace Elvera.Services.Felog.Femetrics.Memory;

public interface IPerformanceCounterDataProvider
{
    MemoryUsage GetMemoryUsage();
}

public interface IHardwareInformationProvider
{
    /// <summary>
    /// In MB.
    /// </summary>
    Option<ulong> GetTotalPhysicalMemory();

    /// <summary>
    /// In percent, e.g. 150 for 150% scaling.
    /// </summary>
    Option<double> GetDpiScaling();

    Option<int> GetMonitorCount();
}

public interface IReportingFrequencyProvider
{
    TimeSpan Get();
}

public interface IAutomationInteropProvider
{
    /// <summary>
    /// True while an accessibility client (e.g. a screen reader) listens to UI Automation events.
    /// </summary>
    bool ClientsAreListening { get; }
}

/// <summary>
/// Sends the memory samples as summary metrics; it reads the history during the call only, since
/// the caller clears it afterwards.
/// </summary>
public interface IMemoryMetricsReporter
{
    void Report(IReadOnlyList<(TimeSpan timestamp, MemoryUsage memory)> memoryUsageHistory, Option<string> host);
}
