/*
 * Result of ignoring all matching alerts; it never carries an undo action.
 */
using System;
using System.Threading.Tasks;

namespace Elvera.AddIn.Interfaces
{
  public class IgnoreAllResult : DocumentActionResult
  {
    public IgnoreAllResult(IAlert alert, AlertActionResult result)
      : base(alert, result, (Func<Task<AlertActionResult>>) null)
    {
    }
  }
}
