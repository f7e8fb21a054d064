/*
 * Exposes a static Execute entry point that takes a test delegate, next to a per-class logger.
 */
using System;

using Elvera.Common.Logging;

namespace Elvera.Utils.MemoryMeasurements
{
    public class DotMemoryTestSession
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<DotMemoryTestSession>();

        public static void Execute(Action testToExecute)
        {
        }
    }
}
