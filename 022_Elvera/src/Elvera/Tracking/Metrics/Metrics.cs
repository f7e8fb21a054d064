/*
 * Records performance timings and passes them to gnar and felog objects. MetricStore keeps named
 * timestamps and measures the span between two of them, which ApplicationsMetrics uses for
 * check-user and init times. DocumentMetrics builds the per-document metrics. These are an
 * OpenDocumentMetrics whose checkpoint calls follow the order of opening a document, single-action
 * metrics forwarded to gnar, and a click timer. DocumentRoundtrip counts skipped and processed
 * alerts and sends a roundtrip record once their sum reaches the expected alert count.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Elvera.Json;
using Elvera.AddIn.Interfaces;
using Elvera.Api.Interfaces;
using Elvera.Batteries;
using Elvera.Tracking.Felog;
using Elvera.Tracking.Gnar;

namespace Elvera.Tracking.Metrics
{
    /// <summary>
    /// Maps a mark name to a timestamp in a ConcurrentDictionary, so marks can be saved and read
    /// from different threads without extra locking.
    /// </summary>
    [Serializable]
    public class MetricStore : IMetricStore<string>
    {
        internal ConcurrentDictionary<string, DateTime> store;

        public MetricStore()
        {
            store = new ConcurrentDictionary<string, DateTime>();
        }

        /// <summary>Keeps the first time saved under a mark; later saves of it are dropped.</summary>
        void IMetricStore<string>.MarkSaveOld(FSharpOption<DateTime> dateTime, string mark)
        {
            // A None option arrives as null, so a missing time falls back to the local clock. For
            // example, saving 10:00 and then 10:05 under one mark keeps 10:00.
            store.TryAdd(mark, dateTime == null ? DateTime.Now : dateTime.Value);
        }

        /// <summary>
        /// Unlike MarkSaveOld, this replaces any earlier time. Both the add value and the update
        /// lambda yield the newly given time (or now), so saving 10:00 and then 10:05 leaves 10:05.
        /// </summary>
        void IMetricStore<string>.MarkSaveNew(FSharpOption<DateTime> dateTime, string mark)
        {
            var oldDateTime = dateTime == null ? DateTime.Now : dateTime.Value;
            store.AddOrUpdate(mark, dateTime == null ? DateTime.Now : dateTime.Value, (_, __) => oldDateTime);
        }

        /// <summary>
        /// Returns finish minus start only when both marks exist; otherwise it returns null, which
        /// is F#'s None. A start of 10:00:00 and a finish of 10:00:02.5 give 2.5 s, and the span is
        /// negative if finish holds the earlier time.
        /// </summary>
        FSharpOption<TimeSpan> IMetricStore<string>.Measure(string markStart, string markFinish)
        {
            var start = new DateTime();
            var startExists = store.TryGetValue(markStart, out start);

            var finish = new DateTime();
            var finishExists = store.TryGetValue(markFinish, out finish);

            if (startExists && finishExists)
            {
                return FSharpOption<TimeSpan>.Some(finish - start);
            }
            return null;
        }
    }

    /// <summary>
    /// checkpointsMetric must be assigned before Start; DocumentMetrics does this. Start comes
    /// first because it starts the metric and the total checkpoint. Each gap checkpoint, named
    /// "A-to-B", is opened by one phase and closed when the next phase begins.
    /// </summary>
    [Serializable]
    public class OpenDocumentMetrics : IOpenDocumentMetrics
    {
        /// <summary>
        /// Both flags are set by Start and read later by the callback built in DocumentMetrics, so
        /// they carry the values of the latest Start call.
        /// </summary>
        internal bool isInlineResponse;
        internal bool isAutoOpen;
        internal ICheckpointMetric checkpointsMetric;

        void IOpenDocumentMetrics.Start(bool isInline, bool isAuto)
        {
            isInlineResponse = isInline;
            isAutoOpen = isAuto;
            checkpointsMetric.Start();
            checkpointsMetric.CheckpointStart("TotalDocumentOpenTime");
        }

        void IOpenDocumentMetrics.ClearChildInstances()
        {
            checkpointsMetric.CheckpointStart("ClearChildInstances");
        }

        void IOpenDocumentMetrics.ClearChildInstancesEnd()
        {
            checkpointsMetric.CheckpointEnd("ClearChildInstances");
            // Opens the gap that CreateChildInstance closes, timing the wait between the two
            // phases.
            checkpointsMetric.CheckpointStart("ClearChildInstances-to-CreateChildInstance");
        }

        void IOpenDocumentMetrics.CreateChildInstance()
        {
            checkpointsMetric.CheckpointEnd("ClearChildInstances-to-CreateChildInstance");
            checkpointsMetric.CheckpointStart("CreateChildInstance");
            // This gap starts with CreateChildInstance itself rather than at its end, so it covers
            // that phase plus any wait until InitSideBar.
            checkpointsMetric.CheckpointStart("CreateChildInstance-to-InitSideBar");
        }

        void IOpenDocumentMetrics.CreateChildInstanceEnd()
        {
            checkpointsMetric.CheckpointEnd("CreateChildInstance");
        }

        void IOpenDocumentMetrics.InitSideBar()
        {
            checkpointsMetric.CheckpointEnd("CreateChildInstance-to-InitSideBar");
            checkpointsMetric.CheckpointStart("InitSideBar");
        }

        void IOpenDocumentMetrics.InitSideBarEnd()
        {
            checkpointsMetric.CheckpointEnd("InitSideBar");
            checkpointsMetric.CheckpointStart("InitSideBar-to-ShowSideBar");
        }

        void IOpenDocumentMetrics.ShowSideBar()
        {
            checkpointsMetric.CheckpointEnd("InitSideBar-to-ShowSideBar");
            checkpointsMetric.CheckpointStart("ShowSideBar");
        }

        void IOpenDocumentMetrics.ShowSideBarEnd()
        {
            checkpointsMetric.CheckpointEnd("ShowSideBar");
        }

        /// <summary>
        /// No gap checkpoint leads into or out of this phase, so its time stands apart from the
        /// other phases.
        /// </summary>
        void IOpenDocumentMetrics.StartMarkAlerts()
        {
            checkpointsMetric.CheckpointStart("StartMarkAlerts");
        }

        void IOpenDocumentMetrics.StartMarkAlertsEnd()
        {
            checkpointsMetric.CheckpointEnd("StartMarkAlerts");
        }

        void IOpenDocumentMetrics.Finish()
        {
            // The total checkpoint is ended before the metric finishes, so TotalDocumentOpenTime
            // is closed by then.
            checkpointsMetric.CheckpointEnd("TotalDocumentOpenTime");
            checkpointsMetric.Finish();
        }
    }

    [Serializable]
    public partial class DocumentRoundtrip : IRoundtripMetricsMeasurable
    {
        internal int sessionId;
        internal int revisionId;
        internal OfficeAddinGnar gnar;
        internal string docId;
        internal DateTime startDate;
        /// <summary>
        /// Expected number of alerts. While it is None, measureIfReady never reports, and
        /// skippedAlerts is sent as a None entry.
        /// </summary>
        internal FSharpOption<int> alertsCount;
        internal FSharpOption<int> freeAlertsCount;
        internal FSharpOption<int> submitCount;
        internal FSharpOption<int> submitLength;
        internal FSharpOption<TimeSpan> finishedReceivedFromCapiTime;
        internal FSharpOption<TimeSpan> firstAlertRenderedTime;
        internal FSharpOption<TimeSpan> lastAlertRenderedTime;
        internal FSharpOption<TimeSpan> submittedToCapiTime;
        /// <summary>
        /// Both counters change only through Interlocked, so concurrent alert callbacks don't lose
        /// increments; measureIfReady compares their sum with alertsCount.
        /// </summary>
        internal int skippedAlerts;
        internal int processedAlerts;

        void IRoundtripMetricsMeasurable.AlertSkipped()
        {
            Interlocked.Increment(ref skippedAlerts);
            measureIfReady();
        }

        void IRoundtripMetricsMeasurable.AlertProcessed()
        {
            // Interlocked.Increment returns the new value, so only the call that moves the counter
            // from 0 to 1 records the first render time; every call, the first included,
            // overwrites the last render time.
            if (Interlocked.Increment(ref processedAlerts) == 1)
            {
                firstAlertRenderedTime = getElapsed();
            }

            lastAlertRenderedTime = getElapsed();
            measureIfReady();
        }

        internal FSharpOption<int> getTotalMs(FSharpOption<TimeSpan> ts)
        {
            // None stays None; otherwise the span is truncated to whole milliseconds, so 1234.9 ms
            // becomes 1234.
            return OptionModule.Map(FSharpFunc<TimeSpan, int>.FromConverter(t => (int)t.TotalMilliseconds), ts);
        }

        private static FSharpOption<KeyValuePair<string, JsonValue>> entry(string key, JsonValue value)
        {
            return FSharpOption<KeyValuePair<string, JsonValue>>.Some(new KeyValuePair<string, JsonValue>(key, value));
        }

        private static FSharpOption<KeyValuePair<string, JsonValue>> integerEntry(string key, FSharpOption<int> value)
        {
            // A None value yields a None entry instead of being dropped, so the list passed to
            // gnar keeps one slot per field.
            return value == null ? null : entry(key, JsonValue.NewInteger((long)value.Value));
        }

        internal void measure()
        {
            // A null docId is written as JSON null. Keys spell CAPI in capitals, unlike the field
            // names.
            var values = new[]
            {
                entry("revisionId", JsonValue.NewInteger((long)revisionId)),
                entry("docId", docId == null ? JsonValue.Null : JsonValue.NewString(docId)),
                entry("sessionId", JsonValue.NewInteger((long)sessionId)),
                integerEntry("alertsCount", alertsCount),
                integerEntry("freeAlertsCount", freeAlertsCount),
                integerEntry("skippedAlerts", alertsCount == null ? null : FSharpOption<int>.Some(skippedAlerts)),
                integerEntry("submitCount", submitCount),
                integerEntry("submitLength", submitLength),
                integerEntry("finishedReceivedFromCAPITime", getTotalMs(finishedReceivedFromCapiTime)),
                integerEntry("firstAlertRenderedTime", getTotalMs(firstAlertRenderedTime)),
                integerEntry("lastAlertRenderedTime", getTotalMs(lastAlertRenderedTime)),
                integerEntry("submittedToCAPITime", getTotalMs(submittedToCapiTime))
            };
            // The F# list keeps the array's order.
            gnar.PerformanceMetricsRoundtrip(ListModule.OfArray(values));
        }

        internal void measureIfReady()
        {
            // Each field is read once into a local, so both checks below use the same values.
            var count = alertsCount;
            int skipped = skippedAlerts;
            int processed = processedAlerts;
            if (count != null)
            {
                // With zero expected alerts there is nothing to wait for, so every call reports.
                if (count.Value == 0)
                {
                    measure();
                }
                else if (count.Value == skipped + processed)
                {
                    // Reports when every expected alert is accounted for; alertsCount 5 with 2
                    // skipped and 3 processed reports, while a sum of 6 does not.
                    measure();
                }
            }
        }
    }

    /// <summary>
    /// All of the single-action metrics and the click metric send through the gnar given to the
    /// constructor.
    /// </summary>
    [Serializable]
    public class DocumentMetrics : IDocumentMetrics
    {
        internal OfficeAddinGnar gnar;
        internal IRoundtripMetrics roundtrip;
        internal IOpenDocumentMetrics openDocument;

        /// <summary>
        /// The document's metrics: its round trips to the checking service, and the opening of it,
        /// whose checkpoint times go to Felog (and the total to the UI initialization metrics) when it finishes.
        /// </summary>
        public DocumentMetrics(string appSession, ObservableProperty<string> userId, string docId, int sessionId, OfficeAddinGnar gnar, OfficeAddinFelog felog, EnvironmentInfo envInfo, IUIInitializationMetrics uiInitializationMetrics)
        {
            this.gnar = gnar;
            this.roundtrip = new RoundtripMetrics(gnar, docId, sessionId);
            var opening = new OpenDocumentMetrics();
            // The callback captures opening, so it reads the flags set by Start at the time it
            // runs, not at construction.
            opening.checkpointsMetric = Helpers.createCheckpointsMetric(false, FSharpFunc<ConcurrentDictionary<string, TimeSpan>, Unit>.FromConverter(checkpoints =>
            {
                var metrics = new List<FSharpOption<KeyValuePair<string, JsonValue>>>();
                // Each checkpoint becomes an integer millisecond entry, truncated, in the
                // dictionary's enumeration order.
                foreach (var checkpoint in checkpoints)
                {
                    metrics.Add(entry(checkpoint.Key, JsonValue.NewInteger((long)checkpoint.Value.TotalMilliseconds)));
                }
                // The user id is read when the callback runs; a null id is sent as None.
                var user = userId.Value == null ? null : FSharpOption<string>.Some(userId.Value);
                felog.PerformanceMetricsDocumentInit(appSession, user, envInfo, metrics, opening.isInlineResponse, opening.isAutoOpen);
                TimeSpan total;
                // The UI initialization metric is told only when a TotalDocumentOpenTime
                // checkpoint was recorded.
                if (checkpoints.TryGetValue("TotalDocumentOpenTime", out total))
                {
                    uiInitializationMetrics.OnDocumentProcessorInited((int)total.TotalMilliseconds, opening.isInlineResponse, opening.isAutoOpen);
                }
                // null is the F# unit value that the converted function must return.
                return null;
            }));
            this.openDocument = opening;
        }

        private static FSharpOption<KeyValuePair<string, JsonValue>> entry(string key, JsonValue value)
        {
            return FSharpOption<KeyValuePair<string, JsonValue>>.Some(new KeyValuePair<string, JsonValue>(key, value));
        }

        IRoundtripMetrics IDocumentMetrics.Roundtrip
        {
            get { return roundtrip; }
        }

        IOpenDocumentMetrics IDocumentMetrics.OpenDocumentMetrics
        {
            get { return openDocument; }
        }

        /// <summary>
        /// Turns a send action into an F# function for Helpers. Each member below calls this anew
        /// with a lambda that forwards the measured span to the matching gnar method.
        /// </summary>
        private static ISingleMetric singleMetric(Action<TimeSpan> send)
        {
            return Helpers.createSingleMetric(FuncConvert.FromAction(send));
        }

        ISingleMetric IDocumentMetrics.AlertAddToDictionary() { return singleMetric(value => gnar.AlertAddToDictionary(value)); }
        ISingleMetric IDocumentMetrics.AlertApply() { return singleMetric(value => gnar.AlertApply(value)); }
        ISingleMetric IDocumentMetrics.AlertFocus() { return singleMetric(value => gnar.AlertFocus(value)); }
        ISingleMetric IDocumentMetrics.AlertIgnore() { return singleMetric(value => gnar.AlertIgnore(value)); }
        ISingleMetric IDocumentMetrics.AlertShowNext() { return singleMetric(value => gnar.AlertShowNext(value)); }
        ISingleMetric IDocumentMetrics.SubAlertShowNext() { return singleMetric(value => gnar.SubAlertShowNext(value)); }
        ISingleMetric IDocumentMetrics.AlertShowPrev() { return singleMetric(value => gnar.AlertShowPrev(value)); }
        ISingleMetric IDocumentMetrics.SubAlertShowPrev() { return singleMetric(value => gnar.SubAlertShowPrev(value)); }
        ISingleMetric IDocumentMetrics.AlertUndo() { return singleMetric(value => gnar.AlertUndo(value)); }

        /// <summary>
        /// Each call returns a new three-value metric bound to this document's gnar.
        /// </summary>
        IMetric3 IDocumentMetrics.EnableElveraClick()
        {
            return new EnableElveraClickMetric(this);
        }

        ISingleMetric IDocumentMetrics.InitSidebarControl() { return singleMetric(value => gnar.InitSidebarControl(value)); }

        private sealed class EnableElveraClickMetric : IMetric3
        {
            private readonly DocumentMetrics owner;

            public EnableElveraClickMetric(DocumentMetrics owner)
            {
                this.owner = owner;
            }

            public void Send(string first, string second, string third)
            {
                owner.gnar.EnableElveraClick(first, second, third);
            }

            public void ReportValue(string first)
            {
                // Sends only the first value, with the other two set to null.
                owner.gnar.EnableElveraClick(first, null, null);
            }

            /// <summary>Times the click: to SetMark2 (the sidebar shown), from there to Measure, and in all, in milliseconds.</summary>
            public IMeasurable2 Start()
            {
                // The stopwatch starts when ClickTimes is built, so timing begins at this call.
                return new ClickTimes(this);
            }

            private sealed class ClickTimes : IMeasurable2
            {
                private readonly EnableElveraClickMetric metric;
                private readonly System.Diagnostics.Stopwatch timer = System.Diagnostics.Stopwatch.StartNew();
                /// <summary>
                /// Null until SetMark2 runs; a later SetMark2 overwrites it.
                /// </summary>
                private TimeSpan? mark2;

                public ClickTimes(EnableElveraClickMetric metric)
                {
                    this.metric = metric;
                }

                public void SetMark2()
                {
                    mark2 = timer.Elapsed;
                }

                public void Measure()
                {
                    var total = timer.Elapsed;
                    // Subtracting a null mark2 gives null, so without SetMark2 only the total is
                    // sent. A mark2 of 120 ms and a total of 450 ms send "120", "330" and "450".
                    // The stopwatch keeps running, so a second Measure sends a larger total.
                    metric.Send(ms(mark2), ms(total - mark2), ms(total));
                }

                private static string ms(TimeSpan? time)
                {
                    // Truncates to whole milliseconds; a null time becomes a null string.
                    return time.HasValue ? ((int)time.Value.TotalMilliseconds).ToString() : null;
                }
            }
        }
    }

    /// <summary>
    /// Application-wide timings: marks are saved by name and the spans between pairs are read from
    /// metricStore. The gnar, felog and UI initialization metrics are shared with every
    /// DocumentMetrics it creates.
    /// </summary>
    [Serializable]
    public class ApplicationsMetrics : IApplicationsMetrics
    {
        internal IMetricStore<string> metricStore;
        internal OfficeAddinGnar gnar;
        internal OfficeAddinFelog felog;
        /// <summary>
        /// Invoked with a mark name to record that mark; the measuring methods call it just before
        /// reading that mark back.
        /// </summary>
        internal FSharpFunc<string, Unit> markSaveOld;
        internal IUIInitializationMetrics uiInitializationMetrics;

        public IDocumentMetrics NewDocumentMetrics(string appSession, ObservableProperty<string> userId, string docId, int sessionId, EnvironmentInfo envInfo)
        {
            return new DocumentMetrics(appSession, userId, docId, sessionId, gnar, felog, envInfo, uiInitializationMetrics);
        }

        IMeasurable IApplicationsMetrics.CheckUserFinish()
        {
            markSaveOld.Invoke("CheckUserFinish");
            // The span is computed here, before the returned measurable is used, and is None if
            // CheckUserStart never ran. The gnar call is wrapped into the measurable rather than
            // made now.
            var time = metricStore.Measure("CheckUserStart", "CheckUserFinish");
            return Helpers.createMeasurable(FuncConvert.FromAction(() => gnar.CheckuserFinish(time)));
        }

        void IApplicationsMetrics.CheckUserStart()
        {
            markSaveOld.Invoke("CheckUserStart");
        }

        IMeasurable IApplicationsMetrics.Inited()
        {
            markSaveOld.Invoke("Inited");
            // The start mark comes only from OnConnectedComplete, so if no time was given there
            // the span is None.
            var time = metricStore.Measure("OnConnectedComplete", "Inited");
            return Helpers.createMeasurable(FuncConvert.FromAction(() => gnar.AuthInited(time)));
        }

        void IApplicationsMetrics.OnConnectedComplete(DateTime? dateTime)
        {
            // A null time records nothing. With MetricStore, MarkSaveOld also keeps the first time
            // if this is called again.
            if (dateTime.HasValue)
            {
                metricStore.MarkSaveOld(FSharpOption<DateTime>.Some(dateTime.Value), "OnConnectedComplete");
            }
        }

        IUIInitializationMetrics IApplicationsMetrics.UIInitializationMetrics
        {
            get { return uiInitializationMetrics; }
        }
    }
}
