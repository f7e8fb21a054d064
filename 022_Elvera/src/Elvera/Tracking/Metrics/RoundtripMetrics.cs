using System;
using Elvera.AddIn.Interfaces;
using Elvera.Tracking.Gnar;
using Microsoft.FSharp.Core;

namespace Elvera.Tracking.Metrics
{
    /// <summary>Starts a DocumentRoundtrip of the document for each revision sent to the checking service.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class RoundtripMetrics : IRoundtripMetrics
    {
        internal OfficeAddinGnar gnar;
        internal string docId;
        internal int sessionId;

        public RoundtripMetrics(OfficeAddinGnar gnar, string docId, int sessionId)
        {
            this.gnar = gnar;
            this.docId = docId;
            this.sessionId = sessionId;
        }

        IRoundtripMetricsMeasurable IRoundtripMetrics.Start(int revisionId)
        {
            return new DocumentRoundtrip(gnar, docId, sessionId, revisionId);
        }
    }
}
