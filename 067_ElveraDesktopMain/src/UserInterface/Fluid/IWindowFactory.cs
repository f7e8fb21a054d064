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

        /// <summary>
        /// The issue reporter, whose tickets go to the ticket creator with the collected logs.
        /// </summary>
        IIssueReporter CreateIssueReporter(Elvera.Desktop.LogsCollection.Services.ITicketCreator ticketCreator,
            Elvera.Desktop.LogsCollection.Services.ILogsCollector logsCollector, string workDirectory);
    }
}
