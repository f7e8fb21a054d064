using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Elvera.Common.Batteries.Events;
using Elvera.Desktop.Core;
using Elvera.Desktop.Core.Accessibility;
using Elvera.Desktop.UI.Onboarding;
using Elvera.Desktop.UI.Onboarding.ViewModels;
using Elvera.Desktop.UI.Onboarding.WebOnboarding.Interfaces;
using Elvera.Utils;
using Elvera.Desktop.Main.Controllers.TouchTypist;
using Elvera.Desktop.Main.Controllers.TouchTypist.Accessibility;
using Elvera.Env.Audio.Playback;
using Elvera.Desktop.LogsCollection.Services;
using Elvera.Desktop.Main.UserInterface;
using Elvera.Desktop.Main.UserInterface.Assistant;
using Elvera.Desktop.Main.UserInterface.Assistant.ViewModels;
using Elvera.Desktop.Main.UserInterface.FloatingButton;
using Elvera.Desktop.Main.UserInterface.Fluid;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.Desktop.Main.UserInterface.InlineCard;
using Elvera.UI.Common.Views;
using LanguageExt;

namespace Elvera.Tests.DesktopMain
{
    /// <summary>
    /// The app's windows as the user sees them, without WPF: a test reads what they show and
    /// plays the pointer over them.
    /// </summary>
    internal sealed class FakeWindows : IWindowFactory
    {
        public List<FakeCardWindow> CardWindows { get; } = new List<FakeCardWindow>();

        public FakeFluidWindow FluidWindow { get; private set; }

        public ICardWindow CreateCardWindow()
        {
            var window = new FakeCardWindow();
            lock (CardWindows)
            {
                CardWindows.Add(window);
            }

            return window;
        }

        public IFluidWindow CreateFluidWindow(IFluidWindowViewModel viewModel) => FluidWindow = new FakeFluidWindow(viewModel);

        public FakeAssistantWindow AssistantWindow { get; } = new FakeAssistantWindow();

        public IAssistantWindowBase CreateAssistantWindow(AssistantWindowViewModel viewModel) => AssistantWindow;

        public FakeIssueReporter IssueReporter { get; } = new FakeIssueReporter();

        public IIssueReporter CreateIssueReporter(ITicketCreator ticketCreator, ILogsCollector logsCollector, string workDirectory) =>
            IssueReporter;

        public FakeTwoStageReview TwoStageReview { get; } = new FakeTwoStageReview();

        public ITwoStageReview CreateTwoStageReview(IFluidWindowViewModel fluidWindowViewModel, IKeyboardShortcutProvider keyboardShortcutProvider,
            IAccessibilityMessageCreator messageCreator) => TwoStageReview;

        public List<string> Announcements { get; } = new List<string>();

        public IAccessibilityAnnouncementNotification CreateAccessibilityAnnouncementNotification(IAudioPlayer audioPlayer) =>
            new FakeAnnouncement(Announcements);

        public FakeOnboarding Onboarding { get; } = new FakeOnboarding();

        public IOnboardingPresenter CreateOnboardingPresenter(WebHelper webHelper, IOnboardingUriProvider uriProvider,
            IWebToNetCommunicator communicator, ICoreSettingsProvider coreSettingsProvider) => Onboarding;

        public FakeMiniHub MiniHub { get; } = new FakeMiniHub();

        public IMiniHubPresenter CreateMiniHubPresenter() => MiniHub;
    }

    /// <summary>
    /// The onboarding's window: the native pages it shows.
    /// </summary>
    internal sealed class FakeOnboarding : IOnboardingPresenter
    {
        public OnboardingViewModel Native { get; private set; }

        public event Event WebOnboardingInitializationError;

        public event Event<Option<Location<double>>> LocationChanged;

        public event Event Hiding;

        public Option<Location<double>> CurrentLocation => Option<Location<double>>.None;

        public bool IsOnboardingVisible => Native != null;

        public void ShowWebOnboarding() => WebOnboardingInitializationError?.Invoke();

        public void ActivateWebOnboarding()
        {
        }

        public void ShowNativeOnboarding(OnboardingViewModel nativeOnboardingViewModel) => Native = nativeOnboardingViewModel;

        public void Hide() => Native = null;
    }

    internal sealed class FakeMiniHub : IMiniHubPresenter
    {
        public MiniHubViewModel Shown { get; private set; }

        public void ShowPresenter(MiniHubViewModel dataContext) => Shown = dataContext;

        public void ActivateIfVisible()
        {
        }

        public void HidePresenter() => Shown = null;
    }

    /// <summary>
    /// The review card as the user answers it: it keeps what it was shown and answers Accept.
    /// </summary>
    internal sealed class FakeTwoStageReview : ITwoStageReview
    {
        public bool Accept { get; set; }

        public List<(string Replacement, string Paragraph, Elvera.Common.Data.Range Scope)> Shown { get; } =
            new List<(string, string, Elvera.Common.Data.Range)>();

        public bool Show(string replacementText, string currentParagraphText, Elvera.Common.Data.Range scopeOfReplacement)
        {
            Shown.Add((replacementText, currentParagraphText, scopeOfReplacement));
            return Accept;
        }

        public void Stop()
        {
        }

        public void Dispose()
        {
        }
    }

    internal sealed class FakeAnnouncement : IAccessibilityAnnouncementNotification
    {
        private readonly List<string> _announcements;

        public FakeAnnouncement(List<string> announcements) => _announcements = announcements;

        public void Announce(string message, AudioResource audioToPlay, System.Windows.Input.Key keyToPlaySound,
            System.Windows.Input.ModifierKeys modifiersToPlaySound) => _announcements.Add(message);

        public void CloseIfOpened()
        {
        }
    }

    internal sealed class FakeIssueReporter : IIssueReporter
    {
        public int Shown { get; private set; }

        public void Show() => Shown++;
    }

    internal sealed class FakeCardWindow : ICardWindow
    {
        public object DataContext { get; set; }

        public bool IsShown { get; private set; }

        public object Card => (DataContext as CardWindowViewModel)?.CardContentViewModel;

        public Task ShowAnimated()
        {
            IsShown = true;
            return Task.CompletedTask;
        }

        public void CloseAnimated() => IsShown = false;

        public bool Activate() => IsShown;
    }

    /// <summary>
    /// The assistant's window: it counts the times it was made active. It draws no controls, so no
    /// onboarding tip finds one to point at.
    /// </summary>
    internal sealed class FakeAssistantWindow : IAssistantWindowBase
    {
        public int Activations { get; private set; }

        public void MakeActive() => Activations++;

        public Option<System.Windows.DependencyObject> GetMaybeCheetahPromptTextBox() => Option<System.Windows.DependencyObject>.None;

        public Option<System.Windows.DependencyObject> GetMaybeCheetahInitialSuggestedActionsControl() => Option<System.Windows.DependencyObject>.None;

        public Option<System.Windows.DependencyObject> GetMaybeCheetahSuggestedActionsControl() => Option<System.Windows.DependencyObject>.None;

        public Option<System.Windows.DependencyObject> GetMaybePlagiarismButton() => Option<System.Windows.DependencyObject>.None;
    }

    internal sealed class FakeFluidWindow : IFluidWindow
    {
        public FakeFluidWindow(IFluidWindowViewModel viewModel) => ViewModel = viewModel;

        public IFluidWindowViewModel ViewModel { get; }

        /// <summary>The G button the window shows, as its view binds it.</summary>
        public ActiveGButtonViewModel GButton => ViewModel.ActiveGButtonViewModel;

        public event Event<Option<HighlightGroupBaseViewModel>, IHighlightBoxView, IHighlightBoxView> AlertMouseEnter;

        public event Event<Option<HighlightGroupBaseViewModel>> AlertMouseLeave;

        public event Event<HighlightGroupAlertViewModel> AlertMouseClick;

        public event Action TouchTypistHintMouseEnter;

        public event Action TouchTypistHintMouseLeave;

        public bool IsShown { get; private set; }

        public void Show() => IsShown = true;

        public void Hide() => IsShown = false;

        public void Click(HighlightGroupAlertViewModel group) => AlertMouseClick?.Invoke(group);
    }
}
