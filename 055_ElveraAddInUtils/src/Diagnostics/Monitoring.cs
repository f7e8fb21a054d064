using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Elvera.AddIn.Interfaces.Diagnostics;
using Elvera.Batteries.Errors;
using Microsoft.Win32;

namespace Elvera.AddIn.Utils.Diagnostics
{
    /// <summary>
    /// How long the add-in took to load (as Office recorded it, and as measured from within) and
    /// how stable the host has been: its loads and the crashes Windows logged for it since the
    /// previous check, counted in the add-in's settings.
    /// </summary>
    public class Monitoring : IMonitoring
    {
        private const string ProgId = "ElveraAddIn.Connect";

        private readonly string applicationName;
        private readonly Version applicationVersion;
        private readonly Func<int> addInLoadTime;
        private readonly DateTime? onConnectedCompleteDateTime;
        private readonly IMonitoringRegistryRecords records;
        private readonly IEventViewerHelper eventViewer;

        public Monitoring(string applicationName, Version applicationVersion, Func<int> addInLoadTime, DateTime? onConnectedCompleteDateTime)
            : this(applicationName, applicationVersion, addInLoadTime, onConnectedCompleteDateTime, new MonitoringRegistryRecords(applicationName), new EventViewerHelper())
        {
        }

        public Monitoring(string applicationName, Version applicationVersion, Func<int> addInLoadTime, DateTime? onConnectedCompleteDateTime,
            IMonitoringRegistryRecords records, IEventViewerHelper eventViewer)
        {
            this.applicationName = applicationName;
            this.applicationVersion = applicationVersion;
            this.addInLoadTime = addInLoadTime;
            this.onConnectedCompleteDateTime = onConnectedCompleteDateTime;
            this.records = records;
            this.eventViewer = eventViewer;
        }

        /// <summary>Office's record of the add-in's load times (HKCU\...\&lt;program&gt;\AddInLoadTimes).</summary>
        private string LoadTimesKey => $@"Software\Microsoft\Office\{applicationVersion.Major}.0\{applicationName}\AddInLoadTimes";

        public LoadingTimeInfo GetLoadingTimeInfo()
        {
            return new LoadingTimeInfo(LoadTimeByOffice(), addInLoadTime(), onConnectedCompleteDateTime);
        }

        public void ResetLoadingTime()
        {
            using (var key = Registry.CurrentUser.OpenSubKey(LoadTimesKey, true))
            {
                key?.DeleteValue(ProgId, false);
            }
        }

        public StabilityInfo GetStabilityInfo()
        {
            var stopwatch = Stopwatch.StartNew();
            var now = DateTime.Now;
            var firstCheck = records.FirstCheckTime == default(DateTime);
            var from = firstCheck ? DateTime.MinValue : records.LastCheckTime;
            var hostExe = applicationName.Equals("Outlook", StringComparison.OrdinalIgnoreCase) ? "OUTLOOK.EXE" : "WINWORD.EXE";

            var crashes = ReadCrashes(from, now)
                .Where(e => e.Message.IndexOf(hostExe, StringComparison.OrdinalIgnoreCase) >= 0)
                .Select(e => new CrashInfo(e.Message, e.TimeGenerated))
                .ToList();

            if (firstCheck)
            {
                records.FirstCheckTime = now;
                records.BeforeFirstLaunchCrashes = crashes.Count;
            }
            else
            {
                records.Crashes += crashes.Count;
            }

            if (crashes.Count > 0 && (records.OldestCrashTime == default(DateTime) || crashes.Min(c => c.DateTime) < records.OldestCrashTime))
            {
                records.OldestCrashTime = crashes.Min(c => c.DateTime);
            }

            records.Loads += 1;
            records.LastCheckTime = now;

            return new StabilityInfo(records.OldestCrashTime, records.FirstCheckTime, records.Loads, records.Crashes,
                firstCheck ? Enumerable.Empty<CrashInfo>() : crashes, records.BeforeFirstLaunchCrashes, stopwatch.ElapsedMilliseconds);
        }

        private System.Collections.Generic.IList<EventLogEntry> ReadCrashes(DateTime from, DateTime to)
        {
            try
            {
                return eventViewer.GetApplicationCrashesPeriod(from, to);
            }
            catch (Exception e) when (e is InvalidOperationException || e is System.Security.SecurityException || e is IOException || e is NotImplementedException)
            {
                return new EventLogEntry[0];
            }
        }

        /// <summary>
        /// The load time of the last start in milliseconds. Office keeps it as binary: the number of
        /// recorded starts, then one 32-bit time per start.
        /// </summary>
        private Result<int, string> LoadTimeByOffice()
        {
            using (var key = Registry.CurrentUser.OpenSubKey(LoadTimesKey))
            {
                if (!(key?.GetValue(ProgId) is byte[] data) || data.Length < 8)
                {
                    return Result<int, string>.NewError("No load time recorded by Office.");
                }

                var count = BitConverter.ToInt32(data, 0);
                var last = 4 + 4 * (count - 1);
                return count > 0 && last + 4 <= data.Length
                    ? Result<int, string>.NewOk(BitConverter.ToInt32(data, last))
                    : Result<int, string>.NewError("Office's load time record is malformed.");
            }
        }
    }
}
