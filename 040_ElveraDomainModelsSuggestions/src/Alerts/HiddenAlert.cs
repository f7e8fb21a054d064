using Elvera.Domain.TextChecking.Alerts;

namespace Elvera.Domain.Models.Suggestions
{
    /// <summary>
    /// An alert the user's plan doesn't show, counted by card layout group for the upgrade hints.
    /// </summary>
    public class HiddenAlert
    {
        public HiddenAlert(AlertId id, HiddenAlertFields fields)
        {
            Id = id;
            Fields = fields;
        }

        public AlertId Id { get; }

        public HiddenAlertFields Fields { get; }
    }
}
