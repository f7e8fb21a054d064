using System;
using System.Threading;
using System.Threading.Tasks;

using NLog;

namespace Elvera.Utils
{
  public static class TaskUtils
  {
    private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    ///   Fire 'n' forget. The parent method continues without awaiting the task.
    ///   All possible exceptions inside the task will be logged and not re-thrown.
    /// </summary>
    public static async void DontAwait(this Task task)
    {
      // async void: every exception must be caught here, because no caller can observe it.
      try
      {
        await task;
      }
      catch (Exception e)
      {
        _logger.Error(e, "Background task failed");
      }
    }

    /// <summary>
    /// Returns Cancelled instead of throwing when the token fires. A timeout outside the range
    /// Task.Delay accepts still throws.
    /// </summary>
    public static async Task<DelayResult> Delay(TimeSpan timeout, CancellationToken cancellationToken)
    {
      try
      {
        await Task.Delay(timeout, cancellationToken);
        return DelayResult.Elapsed;
      }
      catch (OperationCanceledException e)
      {
        // Logged at Trace level, since cancellation is an expected outcome.
        _logger.Trace(e, "Delay task cancelled");
        return DelayResult.Cancelled;
      }
    }

    /// <summary>
    /// Delay that ends quietly when the token fires.
    /// </summary>
    public static Task TryDelay(TimeSpan timeout, CancellationToken cancellationToken = default) =>
      Delay(timeout, cancellationToken);
  }

  public enum DelayResult
  {
    Elapsed,
    Cancelled,
  }
}
