using Elvera.Desktop.Main.Domain.Cheetah;

namespace Elvera.Desktop.Main.Controllers.Cheetah
{
    /// <summary>
    /// The AI writing's parts made for one attached field.
    /// </summary>
    public sealed class CheetahControllersContext : ICheetahControllersContext
    {
        public CheetahControllersContext(ICheetahViewModelInitializer servicesControllersInitializer, ICheetahPinsController cheetahPinsController)
        {
            ServicesControllersInitializer = servicesControllersInitializer;
            CheetahPinsController = cheetahPinsController;
        }

        public ICheetahViewModelInitializer ServicesControllersInitializer { get; }

        public ICheetahPinsController CheetahPinsController { get; }
    }
}
