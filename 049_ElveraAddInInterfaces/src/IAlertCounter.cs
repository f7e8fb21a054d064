/*
 * Keeps alert counts as observable properties, overall, by kind and per filter. Per-alert increase
 * and decrease calls adjust them, with separate variants for alerts in muted categories.
 * SetSettings supplies the checking settings, and muted counts can be read per category.
 */
using Elvera.Api.Data;
using Elvera.Api.Interfaces;
using Elvera.Batteries;
using LanguageExt;
using NetOffice.WordApi;
using System.Reactive;
using System.Reactive.Linq;

namespace Elvera.AddIn.Interfaces
{
  public interface IAlertCounter
  {
    IObservableProperty<int> All { get; }

    IObservableProperty<int> Enabled { get; }

    IObservableProperty<int> Advanced { get; }

    IObservableProperty<int> Muted { get; }

    IObservableProperty<int> ByFilter(ICheckingFilter checkingFilter);

    void IncreaseByAlert(IAlert alert);

    void DecreaseByAlert(IAlert alert);

    void IncreaseWithMutedCategoryByAlert(IAlert alert);

    void DecreaseWithMutedCategoryByAlert(IAlert alert);

    int GetMutedAlertsCountByCategory(string category);

    void SetSettings(ICheckingSettings checkingSettings);
  }
}
