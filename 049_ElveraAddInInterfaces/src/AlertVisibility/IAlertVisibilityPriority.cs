/*
 * Returns an int ordering x against y by visibility, with the focused alert as context.
 */
using Elvera.AddIn.Interfaces.MultiRangeAlerts;

namespace Elvera.AddIn.Interfaces.AlertVisibility
{
  public interface IAlertVisibilityPriority
  {
    int VisibilityPriority(IAlert focusedAlert, IMultirangeAlert x, IMultirangeAlert y);
  }
}
