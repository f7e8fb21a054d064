/*
 * Result of ignoring one alert, optionally with an asynchronous undo.
 */
using System;
using System.Threading.Tasks;

namespace Elvera.AddIn.Interfaces
{
  public class IgnoreResult : DocumentActionResult
  {
    public IgnoreResult(
      IAlert alert,
      AlertActionResult result,
      Func<Task<AlertActionResult>> undo = null)
      : base(alert, result, undo)
    {
    }
  }
}
