using Elvera.Common.Logging;
using System;
namespace Elvera.MemoryMeasurements.Server
{
    /// <summary>
    /// Placeholder that logs and returns.
    /// </summary>
    public class DotMemoryTestSession
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<DotMemoryTestSession>();

        /// <summary>
        /// Does nothing.
        /// This class is used to exercise Stopping_Stopped and StopCollections codepaths in Elvera.Runtime.Startup.Server
        /// </summary>
        /// <param name="testToExecute"></param>
        public static void Execute(Action testToExecute)
        {
            // The passed action is never invoked, so code relying on its side effects sees none.
            _logger.Info("DotMemory profiling is not enabled in this build");
        }
    }
}
