namespace Elvera.Desktop.Main.Domain.Cheetah
{
  using Elvera.Domain.Application.View.Cheetah;
  using Elvera.Domain.Application.View.TouchTypist;

  /// <summary>Dependency holder that need to be bootstraped very early on the application's lifetime but initialized at a later stage</summary>
  public class CheetahViewModelInitializer : ICheetahViewModelInitializer
  {
    /// <inheritdoc/>
    public ICheetahViewModel CheetahViewModel { get; private set; }

    /// <inheritdoc/>
    public ISidelinesController SidelinesController { get; private set; }

    /// <inheritdoc/>
    public ITouchTypistWiringController TouchTypistWiringController { get; private set; }

    /// <inheritdoc/> 
    public void Initialize(ICheetahViewModel cheetahViewModel, ISidelinesController sidelinesController, ITouchTypistWiringController touchTypistWiringController)
    {
      // Until this runs, all three properties return null. The arguments are stored without null
      // checks, and a later call overwrites every one of them, so callers reading early must
      // handle null.
      CheetahViewModel = cheetahViewModel;
      SidelinesController = sidelinesController;
      TouchTypistWiringController = touchTypistWiringController;
    }
  }
}
