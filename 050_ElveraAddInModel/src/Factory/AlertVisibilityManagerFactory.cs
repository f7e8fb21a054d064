/*
 * Builds AlertVisibilityManager instances that share one IOfficeWindows and one
 * IAlertVisibilityPriority, both given at construction. Each call supplies its own alert set.
 * Guard checks both shared dependencies for null.
 */
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.AlertVisibility;
using Elvera.AddIn.Interfaces.Office;
using Elvera.AddIn.Model.AlertVisibility;
using Elvera.Batteries;

namespace Elvera.AddIn.Model.Factory
{
    public class AlertVisibilityManagerFactory : IAlertVisibilityManagerFactory
    {
        public AlertVisibilityManagerFactory(
            IOfficeWindows officeWindows,
            IAlertVisibilityPriority alertVisibilityPriority)
        {
            this.officeWindows = Guard.CheckIfNull(officeWindows, nameof(officeWindows));
            this.alertVisibilityPriority = Guard.CheckIfNull(alertVisibilityPriority, nameof(alertVisibilityPriority));
        }

        public AlertVisibilityManager Create(IDocCheckerFocusingAlerts alerts)
        {
            // Each call returns a new manager, and the alerts argument is passed on unchecked.
            return new AlertVisibilityManager(this.officeWindows, this.alertVisibilityPriority, alerts);
        }

        private readonly IOfficeWindows officeWindows;
        private readonly IAlertVisibilityPriority alertVisibilityPriority;
    }
}
