/*
 * Declares a read-only current UTC time, which CurrentDateTimeProvider supplies from the system
 * clock.
 */
using System;

namespace Elvera.Common.Abstractions
{
    public interface ICurrentDateTimeProvider
    {
        DateTime UtcNow { get; }
    }
}
