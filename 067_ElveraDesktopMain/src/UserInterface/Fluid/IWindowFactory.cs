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

        /// <summary>
        /// The touch typist's accessible review of a rewrite, in a card beside the attached field.
        /// </summary>
        Elvera.Desktop.Main.Controllers.TouchTypist.Accessibility.ITwoStageReview CreateTwoStageReview(IFluidWindowViewModel fluidWindowViewModel,
            Elvera.Desktop.Core.Accessibility.IKeyboardShortcutProvider keyboardShortcutProvider,
            Elvera.Desktop.Main.Controllers.TouchTypist.Accessibility.IAccessibilityMessageCreator messageCreator);

        /// <summary>
        /// The dialog a screen reader announces, whose hotkey replays the sound.
        /// </summary>
        Elvera.Desktop.Main.Controllers.TouchTypist.IAccessibilityAnnouncementNotification CreateAccessibilityAnnouncementNotification(
            Elvera.Env.Audio.Playback.IAudioPlayer audioPlayer);

        /// <summary>
        /// The first-run onboarding's window: its native pages, or its web page over the communicator.
        /// </summary>
        Elvera.Desktop.UI.Onboarding.IOnboardingPresenter CreateOnboardingPresenter(Elvera.Utils.WebHelper webHelper,
            Elvera.Desktop.UI.Onboarding.WebOnboarding.Interfaces.IOnboardingUriProvider uriProvider,
            Elvera.Desktop.UI.Onboarding.WebOnboarding.Interfaces.IWebToNetCommunicator communicator,
            Elvera.Desktop.Core.ICoreSettingsProvider coreSettingsProvider);

        /// <summary>
        /// The MiniHub's window.
        /// </summary>
        Elvera.Desktop.UI.Onboarding.IMiniHubPresenter CreateMiniHubPresenter();
    }
}
