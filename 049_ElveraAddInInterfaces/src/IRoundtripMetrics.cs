/*
 * Start opens a measurement for one revision and returns a recorder for alert outcomes, submit
 * sizes and received alert counts.
 */
namespace Elvera.AddIn.Interfaces {
    public interface IRoundtripMetrics {
        IRoundtripMetricsMeasurable Start(int revisionId);
    }

    public interface IRoundtripMetricsMeasurable {
        void AlertSkipped();
        void AlertProcessed();
        void SubmittedToCAPI(int submitCount, int submitLength);
        void FinishedReceivedFromCAPI(int alertsCount, int freeAlertsCount);
    }
}
