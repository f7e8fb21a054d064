/*
 * Exposes the visible multirange alerts as an observable collection, plus a Unit stream for alert
 * position changes.
 */
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using System;
using System.Collections.ObjectModel;

namespace Elvera.AddIn.Interfaces.AlertVisibility
{
  public interface IAlertVisibilityManager
  {
    IObservable<System.Reactive.Unit> AlertPositionChanged { get; }
    ObservableCollection<IMultirangeAlert> VisibleAlerts { get; }
  }
}
