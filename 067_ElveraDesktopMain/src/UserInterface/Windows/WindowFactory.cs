using Elvera.Desktop.Main.UserInterface.Assistant;
using Elvera.Desktop.Main.UserInterface.Assistant.ViewModels;
using Elvera.Desktop.Main.UserInterface.Fluid;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Desktop.Main.UserInterface.InlineCard;

namespace Elvera.Desktop.Main.UserInterface.Windows
{
    /// <summary>
    /// The app's WPF windows; called on the UI thread.
    /// </summary>
    public sealed class WindowFactory : IWindowFactory
    {
        public ICardWindow CreateCardWindow() => new CardWindow();

        public IFluidWindow CreateFluidWindow(IFluidWindowViewModel viewModel) => new FluidWindow(viewModel);

        public IAssistantWindowBase CreateAssistantWindow(AssistantWindowViewModel viewModel) => new AssistantWindow(viewModel);
    }
}
