using System;
using System.Diagnostics;

namespace Elvera.Common.Abstractions
{
    /// <summary>
    /// Production clock; the app's start is the process's start.
    /// </summary>
    public class DateTimeProvider : CurrentDateTimeProvider, IDateTimeProvider
    {
        private static readonly DateTime _appStartUtc = Process.GetCurrentProcess().StartTime.ToUniversalTime();

        public TimeSpan TimeSinceAppStart => UtcNow - _appStartUtc;
    }
}
