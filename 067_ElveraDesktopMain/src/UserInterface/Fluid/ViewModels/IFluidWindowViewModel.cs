using System.Windows;
using Elvera.Desktop.Main.UserInterface.Fluid;
using Elvera.Desktop.Main.UserInterface.FloatingButton;

namespace Elvera.Desktop.Main.UserInterface.Fluid.ViewModels
{
    /// <summary>
    /// What the overlay window over the attached field shows and where it stands.
    /// </summary>
    public interface IFluidWindowViewModel
    {
        HighlightOverlayViewModel HighlightOverlayViewModel { get; }

        /// <summary>
        /// The window's bounds on the screen: those of the attached field.
        /// </summary>
        Rect Bounds { get; set; }

        /// <summary>
        /// The G button the window shows at the field's corner.
        /// </summary>
        ActiveGButtonViewModel ActiveGButtonViewModel { get; set; }
    }
}
