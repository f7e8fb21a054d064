/*
 * Gives message handlers a shared way to log a failed outbound send as a warning, tagged with an
 * action name and the task's exception text or "Undefined".
 */
using Elvera.Common.Logging;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Elvera.Desktop.WebView.GosHandlers
{
  public abstract class AbstractGosHandler
  {
    protected void LogGosSendingError<T>(string message, string action, Task<T> task)
    {
      Logger.Warn(
        message,
        new Dictionary<string, string>
        {
          { "action", action },
          { "error", task?.Exception?.ToString() ?? "Undefined" }
        }
      );
    }

    protected abstract ILogger Logger { get; }
  }
}
