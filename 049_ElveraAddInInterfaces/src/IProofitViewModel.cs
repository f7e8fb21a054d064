/*
 * Drives placing an order. PlaceOrder takes Unit and yields an IPlaceOrderSuccessResult, and
 * IsPlaceOrderInProgress tracks the run. Errors surface through the initialization and connection
 * flags and ErrorMessageFormatted, and ClearError is the command for them. LoadData is the entry
 * point for loading the view's data.
 */
namespace Elvera.AddIn.Interfaces
{
    using System;
    using System.ComponentModel;
    using System.Reactive;
    using ReactiveUI;
    using INotifyPropertyChanging = System.ComponentModel.INotifyPropertyChanging;

    public interface IProofitViewModel : IViewModel, INotifyPropertyChanged, INotifyPropertyChanging, IDisposable
    {
        ITurnaroundOptionViewModel SelectedTurnaroundOption { get; }

        bool IsPlaceOrderInProgress { get; }

        ReactiveCommand<Unit, IPlaceOrderSuccessResult> PlaceOrder { get; }

        ReactiveCommand<Unit, Unit> ClearError { get; }

        bool IsInitializationError { get; }

        bool IsConnectionError { get; }

        string ErrorMessageFormatted { get; }

        void LoadData();
    }
}
