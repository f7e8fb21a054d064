/*
 * Creates an XAlerts instance for the given user-type checking settings. The factory itself holds
 * no state.
 */
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Model;

namespace Elvera.AddIn.Model.Factory
{
    public class XAlertsFactory : IXAlertsFactory
    {
        public XAlertsFactory()
        {

        }

        public IDocCheckerAlerts Create(IUserTypeSpecificCheckingSettings checkingSettings)
        {
            return new XAlerts(checkingSettings);
        }
    }
}
