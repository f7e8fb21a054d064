/*
 * Narrow view of an alert collection for focusing: an observable focused-alert property, the
 * searchable alert collection, and two methods that set focus, one of them named for visible
 * alerts.
 */
using LanguageExt;
using Elvera.AddIn.Interfaces;
using Elvera.Batteries;
using Elvera.AddIn.Interfaces.SortedAlertCollections;

namespace Elvera.AddIn.Model
{
    public interface IDocCheckerFocusingAlerts
    {
        IObservableProperty<AlertSelection> FocusedAlert { get; }
        ISearchableAlertCollection Alerts { get; }
        void FocusVisibleAlert(AlertSelection alert);
        void FocusAlert(AlertSelection alert);
    }
}
