/*
 * Settable load and crash counters with check and oldest-crash timestamps, so a monitor can update
 * them in place.
 */
using System;

namespace Elvera.AddIn.Interfaces.Diagnostics {
    public interface IMonitoringRegistryRecords {
        DateTime OldestCrashTime { get; set; }
        DateTime FirstCheckTime { get; set; }
        DateTime LastCheckTime { get; set; }
        int Loads { get; set; }
        int Crashes { get; set; }
        int BeforeFirstLaunchCrashes { get; set; }
    }
}
