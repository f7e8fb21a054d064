/*
 * Reads the system clock afresh on every UtcNow access and returns UTC time.
 */
using System;

namespace Elvera.Common.Abstractions
{
    public class CurrentDateTimeProvider : ICurrentDateTimeProvider
    {
        public DateTime UtcNow => DateTime.UtcNow;
    }
}
