/*
 * Builds a concrete AlertVisibilityManager from an IDocCheckerFocusingAlerts source.
 */
using Elvera.AddIn.Model.AlertVisibility;

namespace Elvera.AddIn.Model.Factory
{
    public interface IAlertVisibilityManagerFactory
    {
        AlertVisibilityManager Create(IDocCheckerFocusingAlerts alerts);
    }
}
