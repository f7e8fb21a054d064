/*
 * Names the two trace output formats, CSV and Google trace event.
 */
namespace Elvera.Common.Diagnostics
{
    public enum TraceOutputFormat
    {
        Csv,
        GoogleTraceEvent,
    }
}
