using ReactiveUI;

namespace Elvera.AddIn.Interfaces
{
  /// <summary>
  /// Trial-mode view model: commands toward the free report and upgrade page, plus the current user
  /// profile.
  /// </summary>
  public interface ITrialModeViewModel : IViewModel, System.IDisposable
  {
    ReactiveCommand<object, System.Reactive.Unit> NavigateToFreeReport { get; }

    ReactiveCommand<object, System.Reactive.Unit> NavigateToUpgradePage { get; }
    IUserProfile CurrentUserProfile { get; }
  }
}
