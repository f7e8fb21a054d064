/*
 * Result of applying a replacement to an alert, optionally with an asynchronous undo.
 */
using System;
using System.Threading.Tasks;

namespace Elvera.AddIn.Interfaces
{
  public class ReplaceResult : DocumentActionResult
  {
    public ReplaceResult(
      IAlert alert,
      AlertActionResult result,
      Func<Task<AlertActionResult>> undo = null)
      : base(alert, result, undo)
    {
    }
  }
}
