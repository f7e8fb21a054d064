using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using Elvera.Common.Abstractions;
using Elvera.Services.Felog.Femetrics.Memory;
using Elvera.Tracking;
using LanguageExt;
using Xunit;
using static LanguageExt.Prelude;

namespace Elvera.Tests.Foundation
{
    public class HealthSummaryMetricTrackerTests : IGlobalTimer, IDateTimeProvider, IInfoStorage, IPerformanceCounterDataProvider,
        IHostChangeNotifier, IHardwareInformationProvider, IReportingFrequencyProvider, IMemoryMetricsReporter, IAutomationInteropProvider
    {
        private readonly List<TimerCallback> _timers = new List<TimerCallback>();
        private readonly List<(string description, IDictionary<string, object> data, bool withUserId)> _infoReports = new List<(string, IDictionary<string, object>, bool)>();
        private readonly List<int> _summaries = new List<int>();
        private readonly Subject<Option<HostInfo>> _hosts = new Subject<Option<HostInfo>>();
        private long _workingSetMb;

        public DateTime UtcNow => new DateTime(2026, 1, 1) + TimeSinceAppStart;
        public TimeSpan TimeSinceAppStart { get; private set; }
        public IObservable<Option<HostInfo>> HostChanged => _hosts;
        public bool ClientsAreListening => false;

        [Fact]
        public void SamplesAreSummarisedPerPeriodAndAbnormalMemoryIsReportedOnce()
        {
            var tracker = new HealthSummaryMetricTracker(this, this, this, this, this, this, this, this, this,
                minOnQuitReportingClientUpTimeMinutes: 60, () => true, () => true);
            tracker.Start();
            var (monitor, abnormal) = (_timers[0], _timers[1]);

            // Startup: one sample above the 400 MB startup threshold gives the startup report.
            At(0, 500, monitor);
            abnormal(null);
            Assert.Equal("Abnormal memory state after initialization.", _infoReports.Single().description);
            Assert.Equal(500L, _infoReports[0].data["WorkingSetMemory"]);

            _hosts.OnNext(Some(new HostInfo("WINWORD", 1)));
            At(5, 800, monitor);
            TimeSinceAppStart = TimeSpan.FromMinutes(7);
            _hosts.OnNext(Some(new HostInfo("slack", 2)));
            At(10, 3500, monitor);
            abnormal(null);
            abnormal(null);

            // Later, only the first crossing of 3000 MB is reported, with the host attached during
            // the biggest increase; that report goes without the user id.
            var report = _infoReports.Skip(1).Single();
            Assert.Equal("Abnormal memory state.", report.description);
            Assert.False(report.withUserId);
            Assert.Equal(2700.0, report.data["BiggestMemoryIncreaseMb"]);
            Assert.Equal(new[] { "slack" }, (List<string>)report.data["BiggestMemoryIncreaseAttachmentHistory"]);
            Assert.Equal("WINWORD", report.data["LastAttachmentBeforeBiggestMemoryIncrease"]);

            // Samples are flushed to the reporter once the 30-minute frequency has passed.
            At(25, 900, monitor);
            Assert.Empty(_summaries);
            At(30, 900, monitor);
            Assert.Equal(new[] { 5 }, _summaries);

            // On quit, a session shorter than the minimum up time sends nothing.
            At(35, 900, monitor);
            tracker.ReportSummary();
            Assert.Equal(new[] { 5 }, _summaries);
            TimeSinceAppStart = TimeSpan.FromMinutes(61);
            tracker.ReportSummary();
            Assert.Equal(new[] { 5, 1 }, _summaries);
            tracker.Dispose();
        }

        private void At(int minutes, long workingSetMb, TimerCallback monitor)
        {
            TimeSinceAppStart = TimeSpan.FromMinutes(minutes);
            _workingSetMb = workingSetMb;
            monitor(null);
        }

        public IDisposable LaunchTimer(TimerCallback callback, object state, TimeSpan dueTime, TimeSpan period)
        {
            _timers.Add(callback);
            return System.Reactive.Disposables.Disposable.Empty;
        }

        public MemoryUsage GetMemoryUsage() => new MemoryUsage(_workingSetMb, 100, 10, 20, 30);
        public TimeSpan Get() => TimeSpan.FromMinutes(30);
        public Option<ulong> GetTotalPhysicalMemory() => 16_000UL;
        public Option<double> GetDpiScaling() => 150.0;
        public Option<int> GetMonitorCount() => 2;

        public void Report(IReadOnlyList<(TimeSpan timestamp, MemoryUsage memory)> memoryUsageHistory, Option<string> host) =>
            _summaries.Add(memoryUsageHistory.Count);

        public void Report(string description, IDictionary<string, object> data = null) => _infoReports.Add((description, data, true));
        public void Report<TSource>(string description, IDictionary<string, object> data = null) => Report(description, data);
        public void ReportNoUserId(string description, IDictionary<string, object> data) => _infoReports.Add((description, data, false));
    }
}
