/*
 * Action result tied to the alert it was applied to; the base of the replace, ignore, ignore-all
 * and add-to-dictionary results.
 */
using System;
using System.Threading.Tasks;

namespace Elvera.AddIn.Interfaces
{
  public class DocumentActionResult : ActionResult
  {
    public DocumentActionResult(IAlert alert, AlertActionResult result, Func<Task<AlertActionResult>> undo = null)
      : base(result, undo)
    {
      this.Alert = alert;
    }

    public IAlert Alert { get; protected set; }
  }
}
