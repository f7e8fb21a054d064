/*
 * Holds the static logger for Elvera.Api.Metrics, read through Metrics.metricsLogger.
 */
using System.Diagnostics;
using Elvera.Logging;

namespace Elvera.Api.StartupCode
{
  internal static class Metrics
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly ILoggerEx logger = Logging.Logging.GetLogger("Elvera.Api.Metrics");
  }
}
