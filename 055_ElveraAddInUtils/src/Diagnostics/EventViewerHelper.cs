using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Elvera.AddIn.Interfaces.Diagnostics;

namespace Elvera.AddIn.Utils.Diagnostics
{
    /// <summary>The programs' crashes that Windows wrote to its Application event log.</summary>
    public class EventViewerHelper : IEventViewerHelper
    {
        private const int ApplicationErrorEventId = 1000;

        public IList<EventLogEntry> GetApplicationCrashesPeriod(DateTime from, DateTime to)
        {
            using (var log = new EventLog("Application"))
            {
                return log.Entries.Cast<EventLogEntry>()
                    .Where(e => e.Source == "Application Error" && e.InstanceId == ApplicationErrorEventId
                                && e.TimeGenerated > from && e.TimeGenerated <= to)
                    .ToList();
            }
        }
    }
}
