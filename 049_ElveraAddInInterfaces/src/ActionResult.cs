/*
 * Carries an alert action's outcome and an optional asynchronous undo; Undo is null when none was
 * given, so callers must check before invoking it.
 */
using System;
using System.Threading.Tasks;

namespace Elvera.AddIn.Interfaces
{
  public class ActionResult
  {
    public ActionResult(AlertActionResult result, Func<Task<AlertActionResult>> undo = null)
    {
      this.Result = result;
      this.Undo = undo;
    }

    public AlertActionResult Result { get; protected set; }

    public Func<Task<AlertActionResult>> Undo { get; protected set; }
  }
}
