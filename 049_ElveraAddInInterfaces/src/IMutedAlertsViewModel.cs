/*
 * Lists mute options for alert categories as IMutedAlertOptionViewModel rows, which LoadData is
 * there to populate. SubmitMuting applies the choices, AffectingAlertsToUnmuteCount reports a
 * related alert count, and TrackWindowClosed records closing.
 */
namespace Elvera.AddIn.Interfaces
{
    using ReactiveUI;
    using System.ComponentModel;
    using System.Collections.ObjectModel;
    using INotifyPropertyChanging = System.ComponentModel.INotifyPropertyChanging;

    public interface IMutedAlertsViewModel : IViewModel, INotifyPropertyChanged, INotifyPropertyChanging
    {
        ObservableCollection<IMutedAlertOptionViewModel> MutedAlertList { get; set; }
        int AffectingAlertsToUnmuteCount { get; }
        ReactiveCommand SubmitMuting { get; }
        void LoadData();
        void TrackWindowClosed();
    }
}
