/*
 * Exposes remaining alert counts per outcome category, plus totals for all, advanced and muted
 * alerts, for binding. Invalidated is a Unit stream for notifying subscribers, and the view model
 * must be disposed by its owner.
 */
namespace Elvera.AddIn.Interfaces
{
    using System;
    using System.ComponentModel;
    using System.Reactive;
    using ReactiveUI;
    using INotifyPropertyChanging = System.ComponentModel.INotifyPropertyChanging;

    public interface IOutcomeAlertCounterViewModel : IViewModel, INotifyPropertyChanged, INotifyPropertyChanging, IDisposable
    {
        IObservable<Unit> Invalidated { get; }

        int RemainingCorrectnessAlerts { get; }

        int RemainingClarityAlerts { get; }

        int RemainingEngagementAlerts { get; }

        int RemainingDeliveryAlerts { get; }

        int RemainingStyleGuideAlerts { get; }

        int RemainingAdvancedAlerts { get; }

        int RemainingAllAlerts { get; }

        int RemainingMutedAlerts { get; }
    }
}
