using System;

namespace Elvera.Common.Abstractions
{
    /// <summary>
    /// The clock, with the time the app has been running; inject it so callers can supply a fixed
    /// one.
    /// </summary>
    public interface IDateTimeProvider : ICurrentDateTimeProvider
    {
        TimeSpan TimeSinceAppStart { get; }
    }
}
