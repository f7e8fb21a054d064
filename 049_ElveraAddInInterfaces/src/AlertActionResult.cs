/*
 * Outcome codes that alert actions report through ActionResult.Result.
 */
namespace Elvera.AddIn.Interfaces
{
  public enum AlertActionResult
  {
    Ok,
    TextChanged,
    AlertDeleted,
    Failed,
    Success,
    Fail,
    Ignore,
    Invalid,
    Retry,
  }
}
