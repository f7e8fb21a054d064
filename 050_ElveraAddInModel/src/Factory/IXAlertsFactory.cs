/*
 * Creates an IDocCheckerAlerts collection from user-type-specific checking settings.
 */
using Elvera.AddIn.Interfaces;

namespace Elvera.AddIn.Model.Factory
{
    public interface IXAlertsFactory
    {
        IDocCheckerAlerts Create(IUserTypeSpecificCheckingSettings checkingSettings);
    }
}
