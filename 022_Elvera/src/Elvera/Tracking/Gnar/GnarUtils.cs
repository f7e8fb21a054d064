using System;
using Microsoft.FSharp.Core;

namespace Elvera.Tracking.Gnar
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class GnarUtils
    {
        public static long dateTimeToEpochMillis(DateTime d)
        {
            // A local time is converted to UTC before it is measured.
            TimeSpan span = (d.Kind == DateTimeKind.Local ? d.ToUniversalTime() : d) - new DateTime(1970, 1, 1, 0, 0, 0);
            return (long) span.TotalMilliseconds;
        }
    }
}
