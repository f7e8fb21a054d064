using System;
using System.Collections.Generic;
using Elvera.Common.Abstractions;
using Elvera.Utils.NativeWorkerThread;

namespace Elvera.Tracking
{
    /// <summary>
    /// Reports a worker thread's failed work to the info storage, at most once per interval; the
    /// failures in between are only logged by the thread.
    /// </summary>
    public sealed class ThrottledInfoStorageReporter : IWorkerThreadReporter
    {
        private static readonly TimeSpan _interval = TimeSpan.FromMinutes(10);

        private readonly IInfoStorage _infoStorage;
        private readonly IDateTimeProvider _dateTimeProvider;
        private readonly object _lock = new object();
        private DateTime? _lastReportUtc;

        public ThrottledInfoStorageReporter(IInfoStorage infoStorage, IDateTimeProvider dateTimeProvider)
        {
            _infoStorage = infoStorage;
            _dateTimeProvider = dateTimeProvider;
        }

        public void ReportFailure(string workerThreadName, Exception exception)
        {
            var now = _dateTimeProvider.UtcNow;
            lock (_lock)
            {
                if (_lastReportUtc.HasValue && now - _lastReportUtc.Value < _interval)
                {
                    return;
                }

                _lastReportUtc = now;
            }

            _infoStorage.Report<WorkerThread>("Work on a worker thread failed", new Dictionary<string, object>
            {
                { "WorkerThread", workerThreadName },
                { "Exception", exception.ToString() },
            });
        }
    }
}
