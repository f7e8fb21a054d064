/*
 * Returns event-log crash entries for the application between two DateTime bounds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Elvera.AddIn.Interfaces.Diagnostics
{
  public interface IEventViewerHelper
  {
    IList<EventLogEntry> GetApplicationCrashesPeriod(DateTime from, DateTime to);
  }
}
