/*
 * Counter and timer metrics are pushed into a Subject, grouped into time windows, and each
 * non-empty window is sent as one batch through the injected HTTP client. The pipeline is wired
 * once in the constructor and lives until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Elvera.Http;
using Elvera.Logging;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using OfficeAddin.Tracking;

namespace Elvera.Tracking.Statsc
{
    [Serializable]
    public class StatscClient : IStatscClient, IDisposable
    {
        internal string statsServerUrl;
        internal IHttpClient http;
        internal ILoggerEx log;
        internal Subject<Metric> queueSubject;
        internal IDisposable processRequests;

        /// <summary>
        /// Metrics are gathered for bufferTime and each non-empty batch is sent as one GET of
        /// statsServerUrl?json=... (see MetricHelpers.SendStatsAsync), off the caller's thread.
        /// </summary>
        public StatscClient(string statsServerUrl, IHttpClient http, TimeSpan bufferTime)
        {
            this.statsServerUrl = statsServerUrl;
            this.http = http;
            this.log = Elvera.Logging.Logging.GetLogger<StatscClient>();
            this.queueSubject = new Subject<Metric>();
            // The invoker holds this client so the SelectMany step can build each batch's send
            // from the client's own state.
            var sendAsTask = new MetricHelpers.SendAsTaskInvoker { @this = this };
            this.processRequests = this.queueSubject
                .Buffer(bufferTime)
                .Where(MetricHelpers.NonEmptyCheck.Invoke)
                .SelectMany(sendAsTask.Invoke)
                .Subscribe();
        }

        public void Dispose()
        {
            // The subscription is dropped before the subject, so the buffering pipeline stops
            // listening before its source is torn down.
            processRequests.Dispose();
            queueSubject.Dispose();
        }

        void IDisposable.Dispose()
        {
            processRequests.Dispose();
            queueSubject.Dispose();
        }

        void IStatscClient.Increment(string name, int value) => enqueue(new Metric(name, MetricValue.NewCounter(value)));

        void IStatscClient.Timer(string name, double value) => enqueue(new Metric(name, MetricValue.NewTimer(value)));

        /// <summary>
        /// Runs synchronously on the caller's thread; after Dispose the subject throws
        /// ObjectDisposedException here.
        /// </summary>
        internal void enqueue(Metric e) => queueSubject.OnNext(e);

        internal FSharpAsync<Unit> send(IEnumerable<Metric> es)
        {
            // Delay defers the work, so nothing is sent until the returned async is started.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new MetricHelpers.SendStatsDelayed(this, es));
        }
    }
}
