/*
 * Defines three enums of result and status codes, each member pinned to an explicit integer value.
 */
namespace Elvera.Desktop.Gnar
{
  public enum GButtonInitResult
  {
    Success = 0,
    Foreign = 1,
    Fail = 2
  }

  public enum GButtonShowStatus
  {
    Inactive = 0,
    Active = 1
  }

  public enum TextFieldIntegrationResult
  {
    Success = 0,
    Error = 1,
    Timeout = 2,
    Focusout = 3
  }
}
