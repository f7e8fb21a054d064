using System;

namespace Elvera.Tracking.Gnar
{
    public static class GnarUtils
    {
        public static long dateTimeToEpochMillis(DateTime d)
        {
            // A local time is converted to UTC before it is measured.
            var ts = (d.Kind == DateTimeKind.Local ? d.ToUniversalTime() : d) - new DateTime(1970,1,1);
            return (long) ts.TotalMilliseconds;
        }
    }
}
