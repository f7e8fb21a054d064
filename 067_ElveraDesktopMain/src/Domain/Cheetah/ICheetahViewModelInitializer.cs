namespace Elvera.Desktop.Main.Domain.Cheetah
{
  using Elvera.Domain.Application.View.Cheetah;
  using Elvera.Domain.Application.View.TouchTypist;

  /// <summary>Dependency holder that need to be bootstraped very early on the application's lifetime but initialized at a later stage</summary>
  public interface ICheetahViewModelInitializer
  {
    /// <summary>CheetahViewModel is a class that handles most of the cheetah-related events</summary>
    ICheetahViewModel CheetahViewModel { get; }

    /// <summary>Sidelines Panel creator, container and controller </summary>
    ISidelinesController SidelinesController { get; }
    
    /// <summary>A hollow wiring controller, which translates TouchTypist events and requests to certain cheetah components or events </summary>
    ITouchTypistWiringController TouchTypistWiringController { get; }

    /// <summary>Initializes the initializer by storing the given components</summary>
    /// <param name="cheetahViewModel"><see cref="CheetahViewModel"/></param>
    /// <param name="sidelinesController"><see cref="SidelinesController"/></param>
    /// <param name="touchTypistWiringController"><see cref="TouchTypistWiringController"/></param>
    void Initialize(ICheetahViewModel cheetahViewModel, ISidelinesController sidelinesController, ITouchTypistWiringController touchTypistWiringController);
  }
}
