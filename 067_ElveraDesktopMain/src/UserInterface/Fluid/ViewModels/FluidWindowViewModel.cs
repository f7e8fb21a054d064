using System.Windows;
using Elvera.Desktop.Main.UserInterface.Fluid;
using Elvera.Desktop.Main.UserInterface.FloatingButton;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.Main.UserInterface.Fluid.ViewModels
{
    public class FluidWindowViewModel : ViewModelBase, IFluidWindowViewModel
    {
        private Rect _bounds;
        private ActiveGButtonViewModel _activeGButtonViewModel;

        public HighlightOverlayViewModel HighlightOverlayViewModel { get; } = new HighlightOverlayViewModel();

        public Rect Bounds
        {
            get => _bounds;
            set => SetProperty(ref _bounds, value);
        }

        public ActiveGButtonViewModel ActiveGButtonViewModel
        {
            get => _activeGButtonViewModel;
            set => SetProperty(ref _activeGButtonViewModel, value);
        }
    }
}
