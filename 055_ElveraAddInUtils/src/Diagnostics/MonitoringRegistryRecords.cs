using System;
using Elvera.AddIn.Interfaces.Diagnostics;
using Elvera.AddIn.Utils.RegistryRecords;

namespace Elvera.AddIn.Utils.Diagnostics
{
    /// <summary>The host's stability record, kept per Office program under the add-in's user settings.</summary>
    public class MonitoringRegistryRecords : BaseRegistryRecords, IMonitoringRegistryRecords
    {
        public MonitoringRegistryRecords(string applicationName)
            : base(@"\Monitoring\" + applicationName)
        {
        }

        public DateTime OldestCrashTime
        {
            get => new DateTime(GetProperty(0L));
            set => SetProperty(value.Ticks);
        }

        public DateTime FirstCheckTime
        {
            get => new DateTime(GetProperty(0L));
            set => SetProperty(value.Ticks);
        }

        public DateTime LastCheckTime
        {
            get => new DateTime(GetProperty(0L));
            set => SetProperty(value.Ticks);
        }

        public int Loads
        {
            get => GetProperty(0);
            set => SetProperty(value);
        }

        public int Crashes
        {
            get => GetProperty(0);
            set => SetProperty(value);
        }

        public int BeforeFirstLaunchCrashes
        {
            get => GetProperty(0);
            set => SetProperty(value);
        }
    }
}
