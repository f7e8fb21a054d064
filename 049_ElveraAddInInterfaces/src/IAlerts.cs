/*
 * Disposable alert collection that owns the counter and publishes the focused and last-updated
 * alert. It groups alerts for the lens view, and one observable pairs that grouping with muted
 * counts per category.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using Elvera.Api;
using Elvera.Api.Data;
using Elvera.Api.Interfaces;
using Elvera.Batteries;
using LanguageExt;
using NetOffice.WordApi;
using Elvera.AddIn.Interfaces.Loc;

namespace Elvera.AddIn.Interfaces
{
  public interface IAlerts : IDisposable
  {
    IAlertCounter AlertCounter { get; }

    IObservableProperty<AlertSelection> FocusedVisibleAlert { get; }

    IObservableProperty<IAlert> UpdatedAlert { get; }

    IEnumerable<IGroupedLensAlerts> GroupedLensAlerts { get; }

    IObservable<(IEnumerable<IGroupedLensAlerts> groupedAllAlerts, IDictionary<string, int> alertsMutedByCategory)> GroupedAllAlertsObservable { get; }

    bool IsAllFilteredAlertsIgnored();

    bool IsLastAlertFixed();
  }
}
