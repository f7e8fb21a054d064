/*
 * Supplies loading-time and stability snapshots, plus a loading-time reset.
 */
namespace Elvera.AddIn.Interfaces.Diagnostics {
    public interface IMonitoring {
        LoadingTimeInfo GetLoadingTimeInfo();

        StabilityInfo GetStabilityInfo();

        void ResetLoadingTime();
    }
}
