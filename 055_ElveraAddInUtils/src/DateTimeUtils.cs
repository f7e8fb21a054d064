/*
 * Converts between DateTime values and whole-second offsets from 1970-01-01 UTC held in an int, so
 * a timestamp from one method goes back through the other as a UTC DateTime.
 */
using System;

namespace Elvera.AddIn.Utils
{
    public static class DateTimeUtils
    {
        static readonly DateTime UnixEpoch = DateTime.SpecifyKind(new DateTime(1970, 1, 1), DateTimeKind.Utc);
        
        public static int DateToTimestamp(DateTime date)
        {
            // Local and Unspecified kinds are shifted to UTC first, and the int cast drops any
            // fractional second; for example, 1970-01-02 00:00:30.9 UTC gives 86430.
            return (int) date.ToUniversalTime().Subtract(UnixEpoch).TotalSeconds;
        }

        public static DateTime TimestampToDateTimeUtc(int timestamp)
        {
            return DateTime.SpecifyKind(UnixEpoch + TimeSpan.FromSeconds(timestamp), DateTimeKind.Utc);
        }
    }
}
