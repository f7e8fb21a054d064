/*
 * Read-only holder for checked alert IDs and paired report strings.
 */
using System;
using System.Collections.Generic;

namespace Elvera.AddIn.Interfaces
{
  public class CheckedTextLightState
  {
    public IReadOnlyList<string> AlertIds { get; }

    public IReadOnlyList<Tuple<string, string>> ReportData { get; }
  }
}
