/*
 * Samples process memory on one timer into a shared history. Once the reporting frequency has
 * elapsed, or when ReportSummary is called, the whole history goes to the metrics reporter and is
 * cleared. A second, slower timer checks for abnormal working-set usage: a one-off check of the
 * first sample against a threshold of 400, then checks of the latest sample against 3,000. Each
 * check that fires sends a heap analysis plus extra details to the info storage. Host changes are
 * logged by uptime so an abnormal report can name the hosts seen during the largest jump between
 * consecutive samples. Start begins all of this, and every member that reads or writes the two
 * histories runs under one lock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Elvera.Common.Abstractions;
using Elvera.Common.Reactive.Wrappers;
using Elvera.Services.Felog.Femetrics.Memory.Enums;
using Elvera.Tracking;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.Services.Felog.Femetrics.Memory;

public interface IHealthSummaryMetricTracker
{
    void Start();

    void ReportSummary();
}

/// <summary>
/// <inheritdoc cref="IHealthSummaryMetricTracker" />
/// </summary>
public class HealthSummaryMetricTracker : IHealthSummaryMetricTracker, IDisposable
{
    /// <summary>
    /// Working-set limit for the one-off check made while at most one sample exists; later checks
    /// use the 3,000 limit below, which is also passed to the heap analyzer.
    /// </summary>
    private const uint _abnormalInitialMemoryThresholdInMb = 400;
    private const  uint _abnormalMemoryThresholdInMb = 3_000;

    private const string _totalPhysicalMemory = "Total RAM";
    private const string _workingSetMemory = "WorkingSetMemory";
    private const string _managedMemory = "ManagedMemory";
    private const string _managedGen1Memory = "ManagedGen1Memory";
    private const string _managedGen2Memory = "ManagedGen2Memory";
    private const string _managedLargeObjectMemory = "ManagedLargeObjectMemory";
    private const string _abnormalMemoryState = "Abnormal memory state.";
    private const string _abnormalInitialMemoryState = "Abnormal memory state after initialization.";
    /// <summary>
    /// Text that replaces a None host entry in the attachment history and the last attachment.
    /// </summary>
    private const string _noAttachment = "None";

    private readonly TimeSpan _reportPeriod = TimeSpan.FromMinutes(5);
    private readonly TimeSpan _reportPeriodAbnormalMemoryState = TimeSpan.FromMinutes(10);
    /// <summary>
    /// Samples keyed by uptime, appended in time order and cleared after each flush to the metrics
    /// reporter, so it spans only the current reporting window.
    /// </summary>
    private readonly List<(TimeSpan timestamp, MemoryUsage memory)> _memoryUsageHistory = new List<(TimeSpan, MemoryUsage)>();
    /// <summary>
    /// Host name, or None, for each uptime at which the host changed; nothing here clears it, so
    /// later lookups filter it by time window.
    /// </summary>
    private readonly Dictionary<TimeSpan, Option<string>> _attachmentsHistory = new Dictionary<TimeSpan, Option<string>>();
    private readonly HeapAnalyzer _heapAnalyzer;
    private readonly IGlobalTimer _globalTimer;
    private readonly IDateTimeProvider _dateTimeProvider;
    private readonly IInfoStorage _infoStorage;
    private readonly IPerformanceCounterDataProvider _performanceCounterDataProvider;
    private readonly IHostChangeNotifier _hostChangeNotifier;
    private readonly IHardwareInformationProvider _hardwareInformationProvider;
    private readonly IMemoryMetricsReporter _memoryMetricsReporter;
    /// <summary>
    /// Minimum uptime between two flushes of the sample history, read once at construction.
    /// </summary>
    private readonly TimeSpan _reportingFrequency;
    private readonly IAutomationInteropProvider _automationInteropProvider;
    /// <summary>
    /// Guards both histories and the state flags shared by the timer callbacks, the host-change
    /// handler and ReportSummary.
    /// </summary>
    private readonly object _locker;
    private readonly int _minOnQuitReportingClientUpTimeMinutes;
    /// <summary>
    /// Read through GetSafe on every use, so the setting can change at run time and a throwing
    /// delegate counts as off.
    /// </summary>
    private readonly Func<bool> _reportAbnormalMemoryStates;
    private readonly Func<bool> _reportAbnormalMemoryStatesDetailedSummary;
    private IDisposable _timerMemoryUsageMonitoring;
    private IDisposable _timerAbnormalMemoryReporting;
    private IDisposable _hostChangedSubscription;
    /// <summary>
    /// Set when an abnormal report is sent and blocks further ones; it is reset only once, after
    /// the initial check, so after that at most one regular abnormal report is sent.
    /// </summary>
    private bool _memoryStateReportingStarted;
    /// <summary>
    /// True until the initial check runs or the history is first flushed; once false, nothing sets
    /// it back to true.
    /// </summary>
    private bool _isInitialMemoryAbnormalStateReportingPossible;
    private Option<ulong> _totalInstalledMemoryInMb;
    /// <summary>
    /// Uptime of the last periodic flush; None means no flush yet and is treated as zero.
    /// </summary>
    private Option<TimeSpan> _lastReportedInfo;

    public HealthSummaryMetricTracker(IGlobalTimer globalTimer, IDateTimeProvider dateTimeProvider,
                                      IInfoStorage infoStorage, IPerformanceCounterDataProvider performanceCounterDataProvider,
                                      IHostChangeNotifier hostChangeNotifier, IHardwareInformationProvider hardwareInformationProvider,
                                      IReportingFrequencyProvider reportingFrequencyProvider,
                                      IMemoryMetricsReporter memoryMetricsReporter, IAutomationInteropProvider automationInteropProvider,
                                      int minOnQuitReportingClientUpTimeMinutes, Func<bool> reportAbnormalMemoryStates,
                                      Func<bool> reportAbnormalMemoryStatesDetailedSummary)
    {
        _globalTimer = globalTimer;
        _dateTimeProvider = dateTimeProvider;
        _infoStorage = infoStorage;
        _performanceCounterDataProvider = performanceCounterDataProvider;
        _hostChangeNotifier = hostChangeNotifier;
        _hardwareInformationProvider = hardwareInformationProvider;
        _memoryMetricsReporter = memoryMetricsReporter;
        _automationInteropProvider = automationInteropProvider;
        _minOnQuitReportingClientUpTimeMinutes = minOnQuitReportingClientUpTimeMinutes;
        _reportAbnormalMemoryStates = reportAbnormalMemoryStates;
        _reportAbnormalMemoryStatesDetailedSummary = reportAbnormalMemoryStatesDetailedSummary;
        _heapAnalyzer = new HeapAnalyzer(abnormalThresholdInMegaBytes: _abnormalMemoryThresholdInMb);
        _reportingFrequency = reportingFrequencyProvider.Get();
        _locker = new object();
        _isInitialMemoryAbnormalStateReportingPossible = true;
        _totalInstalledMemoryInMb = None;
        _lastReportedInfo = None;
    }

    private bool ReportAbnormalMemoryStates => GetSafe(_reportAbnormalMemoryStates);

    private bool ReportAbnormalMemoryStatesDetailedSummary => GetSafe(_reportAbnormalMemoryStatesDetailedSummary);

    public void Start()
    {
        // The handles are kept so Dispose can stop both timers and the subscription.
        _timerMemoryUsageMonitoring = _globalTimer.LaunchTimer(OnMemoryMonitoringTick, null, TimeSpan.Zero, _reportPeriod);
        _timerAbnormalMemoryReporting =
            _globalTimer.LaunchTimer(OnReportAbnormalMemoryStateTick, null, TimeSpan.Zero, _reportPeriodAbnormalMemoryState);
        _hostChangedSubscription = _hostChangeNotifier.HostChanged.Subscribe(new ActionObserver<Option<HostInfo>>(AttachmentStateChanged));
    }

    public void ReportSummary()
    {
        lock (_locker)
        {
            // Skips the flush entirely when uptime is below the minimum, e.g. 4.5 minutes against
            // 5; the samples then stay in the history.
            if (_dateTimeProvider.TimeSinceAppStart.TotalMinutes < _minOnQuitReportingClientUpTimeMinutes)
            {
                return;
            }

            _memoryMetricsReporter.Report(_memoryUsageHistory, None);
            _memoryUsageHistory.Clear();
            // A flush ends the window for the initial-memory check, since later samples are no
            // longer the first.
            _isInitialMemoryAbnormalStateReportingPossible = false;
        }
    }

    public void Dispose()
    {
        _timerAbnormalMemoryReporting?.Dispose();
        _timerMemoryUsageMonitoring?.Dispose();
        _hostChangedSubscription?.Dispose();
    }

    /// <summary>
    /// Any exception from a setting delegate counts as false, so a broken setting turns the feature
    /// off instead of failing the timer callback.
    /// </summary>
    private static bool GetSafe(Func<bool> func)
    {
        try
        {
            return func();
        }
        catch (Exception)
        {
            return false;
        }
    }

    private void AttachmentStateChanged(Option<HostInfo> host)
    {
        lock (_locker)
        {
            // Map gives Option<Option<string>> and IfNone(None) flattens it: the host's name when
            // a host is present, otherwise None.
            var attachment = host.Map(h => Some(h.Name)).IfNone(None);
            var timeSinceAppStart = _dateTimeProvider.TimeSinceAppStart;
            // Indexer assignment, so two changes at the same uptime keep the later one instead of
            // throwing.
            _attachmentsHistory[timeSinceAppStart] = attachment;
        }
    }

    private void OnMemoryMonitoringTick(object state)
    {
        // Exceptions from sampling or reporting are swallowed so one failed tick does not end the
        // callback with an error.
        try
        {
            lock (_locker)
            {
                // The sample is stored before the frequency check, so every tick adds to the next
                // flush.
                var memory = _performanceCounterDataProvider.GetMemoryUsage();
                _memoryUsageHistory.Add((_dateTimeProvider.TimeSinceAppStart, memory));
                // With a 30-minute frequency and 5-minute ticks, the ticks at 0 through 25 minutes
                // only collect; at 30, 30 - 0 = 30 is not below 30, so the seven samples from 0 to
                // 30 are flushed.
                if (_dateTimeProvider.TimeSinceAppStart - (_lastReportedInfo.IfNone(TimeSpan.Zero)) < _reportingFrequency)
                {
                    return;
                }

                _lastReportedInfo = _dateTimeProvider.TimeSinceAppStart;
                _memoryMetricsReporter.Report(_memoryUsageHistory, None);
                _memoryUsageHistory.Clear();
                _isInitialMemoryAbnormalStateReportingPossible = false;
            }
        }
        catch (Exception)
        {
        }
    }

    private void OnReportAbnormalMemoryStateTick(object state)
    {
        // The setting is read on every tick, so turning it off skips the check without stopping
        // the timer.
        if (!ReportAbnormalMemoryStates)
        {
            return;
        }

        try
        {
            lock (_locker)
            {
                // The initial check needs no flush yet and at most one sample. Both timers are
                // launched with the same zero argument, so the first sample may not exist yet, and
                // a fresh reading is taken instead.
                if (_memoryUsageHistory.Count <= 1 && _isInitialMemoryAbnormalStateReportingPossible)
                {
                    var memoryUsage = _memoryUsageHistory.Any() ? _memoryUsageHistory.First().memory : _performanceCounterDataProvider.GetMemoryUsage();
                    ReportAbnormalIfExceedsThreshold(memoryUsage, _abnormalInitialMemoryThresholdInMb, _abnormalInitialMemoryState, mapAttachments: false, isInitialMemory: true);
                    // Cleared so an initial-memory report does not block the later 3,000 check;
                    // the guard above lets this line run only once.
                    _memoryStateReportingStarted = false;
                    _isInitialMemoryAbnormalStateReportingPossible = false;
                    return;
                }
                
                // Only the most recent sample is checked; with an empty history this index throws
                // and the catch below absorbs it.
                var (_, memory) = _memoryUsageHistory[_memoryUsageHistory.Count - 1];
                // The detailed-summary setting decides whether the attachment mapping is added to
                // the report.
                ReportAbnormalIfExceedsThreshold(memory, _abnormalMemoryThresholdInMb, _abnormalMemoryState, ReportAbnormalMemoryStatesDetailedSummary, isInitialMemory: false);
            }
        }
        catch (Exception)
        {
        }
    }

    private void ReportAbnormalIfExceedsThreshold(MemoryUsage memoryUsage, uint threshold, string abnormalStateDescription, bool mapAttachments, bool isInitialMemory)
    {
        // Returns unless no abnormal report has been sent yet and the working set is above the
        // threshold; e.g. 3,200 against 3,000 reports, but exactly 3,000 does not.
        if (_memoryStateReportingStarted || memoryUsage.WorkingSetMemory <= threshold)
        {
            return;
        }

        _memoryStateReportingStarted = true;
        ReportAbnormalMemoryState(abnormalStateDescription, memoryUsage, mapAttachments, isInitialMemory);
    }

    private void ReportAbnormalMemoryState(string description, MemoryUsage memory, bool mapAttachments, bool isInitialMemory)
    {
        var reportWithoutUserId = false;
        // Heap analysis supplies the base dictionary; the keys added below must not already be in
        // it, since Dictionary.Add throws on duplicates.
        var memoryAnalysisResult = _heapAnalyzer.AnalyzeHeapByProcess();
        var memoryAnalysis = memoryAnalysisResult.GetDictForInfoStorage();
        AddMemoryUsageInfo(memory, memoryAnalysis);
        AddAdditionalInfo(memoryAnalysis, isInitialMemory);

        // Two samples are the least that form one consecutive pair for the increase search.
        if (mapAttachments && _memoryUsageHistory.Count >= 2)
        {
            reportWithoutUserId = AddAttachmentMemoryMapping(memoryAnalysis);
        }

        // Reports that carry an attachment mapping go through ReportNoUserId; all others go
        // through Report.
        if (reportWithoutUserId)
        {
            _infoStorage.ReportNoUserId(description, memoryAnalysis);
            return;
        }

        _infoStorage.Report(description, memoryAnalysis);
    }

    private void AddMemoryUsageInfo(MemoryUsage memory, Dictionary<string, object> memoryAnalysis)
    {
        // Total RAM is fetched once and cached; if the provider returns None, it is asked again on
        // the next report.
        if (_totalInstalledMemoryInMb.IsNone)
        {
            _totalInstalledMemoryInMb =
                _hardwareInformationProvider.GetTotalPhysicalMemory();
        }

        // Missing values are written as 0, so a zero in the report can mean unknown.
        memoryAnalysis.Add(_totalPhysicalMemory, _totalInstalledMemoryInMb.Map(totalPhysicalMemory => totalPhysicalMemory).IfNone(0));
        memoryAnalysis.Add(_workingSetMemory, memory.WorkingSetMemory.IfNone(0));
        memoryAnalysis.Add(_managedMemory, memory.ManagedMemory.IfNone(0));
        memoryAnalysis.Add(_managedGen1Memory, memory.ManagedGen1Memory.IfNone(0));
        memoryAnalysis.Add(_managedGen2Memory, memory.ManagedGen2Memory.IfNone(0));
        memoryAnalysis.Add(_managedLargeObjectMemory, memory.ManagedLargeObjectMemory.IfNone(0));
    }

    private void AddAdditionalInfo(Dictionary<string, object> memoryAnalysis, bool isInitialMemory)
    {
        // Uptime in hours with up to two decimals in invariant culture, e.g. 90 minutes gives 1.5
        // and 2 hours gives 2; empty if the provider is null.
        var clientUpTime = _dateTimeProvider?.TimeSinceAppStart.TotalHours.ToString("0.##", CultureInfo.InvariantCulture) ?? string.Empty;
        memoryAnalysis.Add("ClientUpTime", clientUpTime);
        
        // The environment details below are sent only with the initial-memory report.
        if (!isInitialMemory)
        {
            return;
        }

        memoryAnalysis.Add("AccessibilityClientsAttached", _automationInteropProvider.ClientsAreListening);
        memoryAnalysis.Add("CurrentCulture", CultureInfo.CurrentCulture.Name);
        memoryAnalysis.Add("CurrentUICulture", CultureInfo.CurrentUICulture.Name);
        memoryAnalysis.Add("IsRightToLeftLayout", CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft);

        var dpiScaling = _hardwareInformationProvider.GetDpiScaling();
        // DPI is written as a whole percentage, e.g. 125 becomes 125%; a None value leaves the key
        // out.
        dpiScaling.Match(dpi => memoryAnalysis.Add("DpiScaling", string.Format("{0:0}%", dpi)), () => { });

        var monitorCount = _hardwareInformationProvider.GetMonitorCount();
        monitorCount.Match(count => memoryAnalysis.Add("Monitors", count), () => { });
    }

    private bool AddAttachmentMemoryMapping(Dictionary<string, object> memoryAnalysis)
    {
        // True only for a positive biggest increase; a zero increase, or no pair with both values,
        // adds nothing and keeps the normal Report path.
        return GetAttachmentsForBiggestMemoryIncrease().Map(
            biggestMemoryIncrease =>
            {
                if (biggestMemoryIncrease.memoryIncrease == 0)
                {
                    return false;
                }

                memoryAnalysis.Add("BiggestMemoryIncreaseMb", biggestMemoryIncrease.memoryIncrease);
                memoryAnalysis.Add("BiggestMemoryIncreaseAttachmentHistory", biggestMemoryIncrease.attachmentHistory);
                memoryAnalysis.Add("LastAttachmentBeforeBiggestMemoryIncrease", biggestMemoryIncrease.lastAttachment);
                return true;
            }).IfNone(false);
    }

    private Option<(double memoryIncrease, List<string> attachmentHistory, string lastAttachment)> GetAttachmentsForBiggestMemoryIncrease()
    {
        // Starts at double.MinValue so the first pair with both values always replaces it; if no
        // pair has both values it stays negative and None is returned.
        var maxMemoryIncrease = double.MinValue;
        TimeSpan startTime = TimeSpan.Zero;
        TimeSpan endTime = TimeSpan.Zero;
        
        for (var i = 1; i < _memoryUsageHistory.Count; i++)
        {
            // Item i is the later sample and i - 1 the earlier one, so a positive difference means
            // growth.
            var (timestamp1, memory1) = _memoryUsageHistory[i];
            var (timestamp2, memory2) = _memoryUsageHistory[i - 1];

            var value1 = memory1.WorkingSetMemory;
            var value2 = memory2.WorkingSetMemory;
            
            if (value1.IsSome && value2.IsSome)
            {
                var memoryIncrease = value1.IfNone(0) - value2.IfNone(0);
                // Only a strictly greater value replaces the current one, so on a tie the earliest
                // pair is kept.
                if (memoryIncrease <= maxMemoryIncrease)
                {
                    continue;
                }
                
                maxMemoryIncrease = memoryIncrease;
                startTime = timestamp2;
                endTime = timestamp1;
            }
        }

        // A largest change below zero means memory only fell, e.g. 2,000, 1,900, 1,850 gives -100
        // and -50, so no mapping; 1,000, 1,800, 1,900 at 0, 5 and 10 minutes gives a window of 0
        // to 5.
        if (maxMemoryIncrease < 0)
        {
            return None;
        }

        // Host changes inside the window, with both ends included: None becomes the no-attachment
        // text, empty names are dropped and at most 30 are kept.
        var attachmentHistory = _attachmentsHistory
                                .Where(kvp => kvp.Key >= startTime && kvp.Key <= endTime)
                                .Select(kvp => kvp.Value.IfNone(_noAttachment))
                                .Where(attachment => !string.IsNullOrEmpty(attachment))
                                .Take(30)
                                .ToList();

        // Latest host change strictly before the window; if there is none, FirstOrDefault yields a
        // default pair whose Option is None, which gives the no-attachment text.
        var lastAttachment = _attachmentsHistory
                             .Where(kvp => kvp.Key < startTime)
                             .OrderByDescending(kvp => kvp.Key)
                             .FirstOrDefault().Value.IfNone(_noAttachment);

        return (maxMemoryIncrease, attachmentHistory, lastAttachment);
    }
}
