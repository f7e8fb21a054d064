using System;

namespace Elvera.Tracking.Gnar
{
    public static class GnarUtils
    {
        public static long dateTimeToEpochMillis(DateTime d)
        {
            // Kind is ignored, so a local time is measured as if UTC.
            var ts = d - new DateTime(1970,1,1);
            return (long) ts.TotalMilliseconds;
        }
    }
}
