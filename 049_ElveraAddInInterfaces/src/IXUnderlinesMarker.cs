/*
 * Marks multirange alerts: set the alerts, highlight or clear one selection, and stop or start
 * marking.
 */
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using System;
using System.Collections.Generic;

namespace Elvera.AddIn.Interfaces
{
  public interface IXUnderlinesMarker : IDisposable
  {
    void SetMultirangeAlerts(IEnumerable<IMultirangeAlert> multirangeAlerts);
    void HighlightAlert(AlertSelection selection);
    void RemoveHighlight();
    void StopMarkAlerts();
    void StartMarkAlerts();
  }
}
