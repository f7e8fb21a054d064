/*
 * Exposes connection state for binding, plus ReconnectCommand, which takes Unit and yields an
 * object. The view model is disposable, so its owner must dispose it.
 */
namespace Elvera.AddIn.Interfaces
{
    using System;
    using System.ComponentModel;
    using System.Reactive;
    using ReactiveUI;
    using INotifyPropertyChanging = System.ComponentModel.INotifyPropertyChanging;

    public interface IConnectionStatusViewModel : IViewModel, INotifyPropertyChanged, INotifyPropertyChanging, IDisposable
    {
        bool IsConnected { get; }
        ReactiveUI.ReactiveCommand<Unit, object> ReconnectCommand { get; }
    }
}
