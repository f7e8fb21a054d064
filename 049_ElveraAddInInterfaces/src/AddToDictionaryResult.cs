/*
 * Document action result for adding a word to the dictionary; it adds nothing to
 * DocumentActionResult beyond its own type.
 */
using System;
using System.Threading.Tasks;

namespace Elvera.AddIn.Interfaces
{
  public class AddToDictionaryResult : DocumentActionResult
  {
    public AddToDictionaryResult(
      IAlert alert,
      AlertActionResult result,
      Func<Task<AlertActionResult>> undo = null)
      : base(alert, result, undo)
    {
    }
  }
}
