/*
 * Names four memory health summary values: initial, average and maximum usage, and increase.
 */
namespace Elvera.Services.Felog.Femetrics.Memory.Enums;

internal enum HealthSummaryMetric
{
    InitialMemoryUsage,
    AverageMemoryUsage,
    MaximumMemoryUsage,
    MemoryUsageIncrease
}
