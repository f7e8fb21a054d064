/*
 * Declares a contract of twelve void methods that all take a string id and a bool flag, so an
 * implementer receives each call with only those two values and returns nothing to the caller.
 */
namespace Elvera.AddIn.Interfaces
{
    public interface IDocumentAlertsStat
    {
        void AlertFound(string id, bool free);
        void AlertVisible(string id, bool free);
        void AlertSeen(string id, bool free);
        void AlertsAcceptedByCard(string id, bool free);
        void AlertsAcceptedByManual(string id, bool free);
        void AlertsIgnored(string id, bool free);
        void AlertsIgnoredAll(string id, bool free);
        void AlertsUndoneAccepted(string id, bool free);
        void AlertsUndoneIgnored(string id, bool free);
        void AlertsUndoneIgnoredAll(string id, bool free);
        void AlertRemoveVisible(string id, bool free);
        void AlertInView(string id, bool free);
    }
}
