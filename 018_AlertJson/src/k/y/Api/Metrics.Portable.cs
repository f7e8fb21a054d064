using System.Diagnostics;
using Elvera.Logging;

namespace k.y.Api
{
  internal static class Metrics
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly ILoggerEx logger = Logging.GetLogger("Elvera.Api.Metrics");
  }
}
