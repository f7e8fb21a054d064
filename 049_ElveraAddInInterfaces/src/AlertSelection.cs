/*
 * Points at the alert the user selected, and optionally one of its sub-alerts; a null alert
 * throws.
 */
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using System;

namespace Elvera.AddIn.Interfaces
{
  public class AlertSelection
  {
    public AlertSelection(IAlert alert, ISubAlert subAlert = null)
    {
      this.Alert = alert != null ? alert : throw new ArgumentNullException(nameof (alert));
      this.SubAlert = subAlert;
    }

    public IAlert Alert { get; }

    public ISubAlert SubAlert { get; }

    /// <summary>
    /// Prefers the sub-alert; a null SubAlert casts to null, so Alert is returned instead.
    /// </summary>
    public IMultirangeAlert ToMultirangeAlert() => (IMultirangeAlert) this.SubAlert ?? (IMultirangeAlert) this.Alert;
  }
}
