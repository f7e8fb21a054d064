/*
 * About screen view model exposing the add-in version and reactive commands that open the support
 * and terms URLs.
 */
using Elvera.AddIn.Interfaces.Loc;

namespace Elvera.AddIn.Interfaces
{
    public interface IAboutViewModel : IViewModel, System.ComponentModel.INotifyPropertyChanged, ReactiveUI.INotifyPropertyChanging
    {
        ReactiveUI.ReactiveCommand OpenSupportUrl { get; }
        ReactiveUI.ReactiveCommand OpenTermsOfServiceUrl { get; }
        string AddInVersion { get; }
    }
}
