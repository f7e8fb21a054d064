/*
 * Result of muting with an optional undo; unlike document results it holds no alert.
 */
using System;
using System.Threading.Tasks;

namespace Elvera.AddIn.Interfaces
{
  public class MuteResult : ActionResult
  {
    public MuteResult(
      AlertActionResult result,
      Func<Task<AlertActionResult>> undo = null)
      : base(result, undo)
    {
    }
  }
}
