using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Desktop.Main.UserInterface.InlineCard;

namespace Elvera.Desktop.Main.UserInterface.Fluid
{
    /// <summary>
    /// Makes the app's windows, on the UI thread.
    /// </summary>
    public interface IWindowFactory
    {
        ICardWindow CreateCardWindow();

        /// <summary>
        /// The transparent window over the attached field that draws the underlines and the
        /// G button.
        /// </summary>
        IFluidWindow CreateFluidWindow(IFluidWindowViewModel viewModel);

        Elvera.Desktop.Main.UserInterface.Assistant.IAssistantWindowBase CreateAssistantWindow(
            Elvera.Desktop.Main.UserInterface.Assistant.ViewModels.AssistantWindowViewModel viewModel);
    }
}
