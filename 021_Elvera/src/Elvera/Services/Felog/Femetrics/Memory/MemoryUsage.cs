using LanguageExt;

namespace Elvera.Services.Felog.Femetrics.Memory;

/// <summary>
/// One sample of the process's memory, in MB; a counter that could not be read is None.
/// </summary>
public readonly record struct MemoryUsage(
    Option<long> WorkingSetMemory,
    Option<long> ManagedMemory,
    Option<long> ManagedGen1Memory,
    Option<long> ManagedGen2Memory,
    Option<long> ManagedLargeObjectMemory);
