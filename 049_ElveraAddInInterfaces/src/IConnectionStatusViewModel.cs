namespace Elvera.AddIn.Interfaces
{
    using System;
    using System.ComponentModel;
    using System.Reactive;
    using ReactiveUI;

    public interface IConnectionStatusViewModel : IViewModel, INotifyPropertyChanged, INotifyPropertyChanging, IDisposable
    {
        bool IsConnected { get; }
        ReactiveUI.ReactiveCommand<Unit, object> ReconnectCommand { get; }
    }
}
