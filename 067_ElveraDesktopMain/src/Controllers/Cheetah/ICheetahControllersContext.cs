using Elvera.Desktop.Main.Domain.Cheetah;

namespace Elvera.Desktop.Main.Controllers.Cheetah
{
    /// <summary>
    /// The AI writing's parts for the attached field that its states use.
    /// </summary>
    public interface ICheetahControllersContext
    {
        /// <summary>
        /// Holds the field's Cheetah view model, sidelines and touch typist wiring.
        /// </summary>
        ICheetahViewModelInitializer ServicesControllersInitializer { get; }

        ICheetahPinsController CheetahPinsController { get; }
    }
}
