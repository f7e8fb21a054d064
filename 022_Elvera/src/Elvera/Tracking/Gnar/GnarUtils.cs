using System;
using Microsoft.FSharp.Core;

namespace Elvera.Tracking.Gnar
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class GnarUtils
    {
        public static long dateTimeToEpochMillis(DateTime d)
        {
            // The result depends on d.Kind; no conversion to UTC is applied before subtracting the
            // epoch.
            TimeSpan span = d - new DateTime(1970, 1, 1, 0, 0, 0);
            return (long) span.TotalMilliseconds;
        }
    }
}
