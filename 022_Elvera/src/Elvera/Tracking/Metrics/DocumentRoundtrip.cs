using System;
using Elvera.Tracking.Gnar;
using Microsoft.FSharp.Core;

namespace Elvera.Tracking.Metrics
{
    /// <summary>
    /// One round trip of a document revision: submitted to the checking service, its alerts
    /// received, and each alert rendered or skipped; the times are counted from the start.
    /// </summary>
    public partial class DocumentRoundtrip
    {
        public DocumentRoundtrip(OfficeAddinGnar gnar, string docId, int sessionId, int revisionId)
        {
            this.gnar = gnar;
            this.docId = docId;
            this.sessionId = sessionId;
            this.revisionId = revisionId;
            this.startDate = DateTime.Now;
        }

        internal FSharpOption<TimeSpan> getElapsed()
        {
            return FSharpOption<TimeSpan>.Some(DateTime.Now - startDate);
        }

        void Elvera.AddIn.Interfaces.IRoundtripMetricsMeasurable.SubmittedToCAPI(int submitCount, int submitLength)
        {
            this.submitCount = FSharpOption<int>.Some(submitCount);
            this.submitLength = FSharpOption<int>.Some(submitLength);
            submittedToCapiTime = getElapsed();
        }

        void Elvera.AddIn.Interfaces.IRoundtripMetricsMeasurable.FinishedReceivedFromCAPI(int alertsCount, int freeAlertsCount)
        {
            finishedReceivedFromCapiTime = getElapsed();
            this.freeAlertsCount = FSharpOption<int>.Some(freeAlertsCount);
            // Set last: once the count is there, the alerts still to come are awaited (measureIfReady).
            this.alertsCount = FSharpOption<int>.Some(alertsCount);
            measureIfReady();
        }
    }
}
