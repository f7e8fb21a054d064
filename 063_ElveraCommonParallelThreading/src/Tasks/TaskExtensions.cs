using System;
using System.Threading.Tasks;
using Elvera.Common.Logging;

namespace Elvera.Common.Parallel.Tasks
{
    public static class TaskExtensions
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger("TaskExtensions");

        /// <summary>
        /// Fire and forget: a failure is logged under the task's name and not thrown; a cancellation
        /// is logged as an error too unless ignoreCancellation is set.
        /// </summary>
        public static async void DontAwait(this Task task, string taskName, bool ignoreCancellation = false)
        {
            try
            {
                await task.ConfigureAwait(false);
            }
            catch (OperationCanceledException e) when (ignoreCancellation)
            {
                _logger.Debug(e, "{0} was cancelled", taskName);
            }
            catch (Exception e)
            {
                _logger.Error(e, "{0} failed", taskName);
            }
        }
    }
}
