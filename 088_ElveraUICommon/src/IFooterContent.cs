/*
 * Declares a one-method contract whose implementers receive a bool to set navigation state.
 */
namespace Elvera.UI.Common.Interfaces
{
  public interface IFooterContent
  {
    void SetNavigationEnabled(bool state);
  }
}
