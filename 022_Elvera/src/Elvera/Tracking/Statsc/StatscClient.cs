using System;
using System.Collections.Generic;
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

        public void Dispose()
        {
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

        internal void enqueue(Metric e) => queueSubject.OnNext(e);

        internal FSharpAsync<Unit> send(IEnumerable<Metric> es)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new MetricHelpers.SendStatsDelayed(this, es));
        }
    }
}
