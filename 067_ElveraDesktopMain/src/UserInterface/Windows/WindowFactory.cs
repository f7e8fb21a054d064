using Elvera.Desktop.Core;
using Elvera.Desktop.Core.Accessibility;
using Elvera.Desktop.UI.Onboarding;
using Elvera.Desktop.UI.Onboarding.WebOnboarding.Interfaces;
using Elvera.Utils;
using Elvera.Desktop.LogsCollection.Services;
using Elvera.Desktop.Main.Controllers.TouchTypist;
using Elvera.Desktop.Main.Controllers.TouchTypist.Accessibility;
using Elvera.Env.Audio.Playback;
using Elvera.UI.Classic.AccessibilityNotification;
using Elvera.Desktop.LogsCollection.UI.Services;
using Elvera.Desktop.Main.UserInterface.Assistant;
using Elvera.Utils.Dispatching;
using ScreenCapture;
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

        public IIssueReporter CreateIssueReporter(ITicketCreator ticketCreator, ILogsCollector logsCollector, string workDirectory) =>
            new IssueReporter(new LogsCollectionWindowService(_dispatcher, new LogsCollectionMetricService(), ticketCreator,
                logsCollector, new ScreenRecorder(), workDirectory));

        public ITwoStageReview CreateTwoStageReview(IFluidWindowViewModel fluidWindowViewModel, IKeyboardShortcutProvider keyboardShortcutProvider,
            IAccessibilityMessageCreator messageCreator) =>
            new TwoStageReview(new SimpleActivationStrategy(), keyboardShortcutProvider,
                new TwoStageReviewCardPositioner(System.Windows.SystemParameters.WorkArea), new TwoStageReviewDiffGenerator(), messageCreator,
                fluidWindowViewModel);

        public IAccessibilityAnnouncementNotification CreateAccessibilityAnnouncementNotification(IAudioPlayer audioPlayer) =>
            new AccessibilityAnnouncementNotification(_dispatcher, audioPlayer);

        public IOnboardingPresenter CreateOnboardingPresenter(WebHelper webHelper, IOnboardingUriProvider uriProvider,
            IWebToNetCommunicator communicator, ICoreSettingsProvider coreSettingsProvider) =>
            new OnboardingWindowPresenter(webHelper, uriProvider, communicator, coreSettingsProvider);

        public IMiniHubPresenter CreateMiniHubPresenter() => new MiniHubWindowPresenter(_dispatcher);

        private readonly IDispatcher _dispatcher;

        public WindowFactory(IDispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        private sealed class IssueReporter : IIssueReporter
        {
            private readonly LogsCollectionWindowService _windowService;

            public IssueReporter(LogsCollectionWindowService windowService)
            {
                _windowService = windowService;
            }

            public void Show() => _windowService.Show();
        }
    }
}
