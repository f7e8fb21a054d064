using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Elvera.Common.Batteries.Events;
using Elvera.Desktop.LogsCollection.Services;
using Elvera.Desktop.Main.UserInterface;
using Elvera.Desktop.Main.UserInterface.Assistant;
using Elvera.Desktop.Main.UserInterface.Assistant.ViewModels;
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

        public IFluidWindow CreateFluidWindow(IFluidWindowViewModel viewModel) => FluidWindow = new FakeFluidWindow();

        public IAssistantWindowBase CreateAssistantWindow(AssistantWindowViewModel viewModel) => null;

        public FakeIssueReporter IssueReporter { get; } = new FakeIssueReporter();

        public IIssueReporter CreateIssueReporter(ITicketCreator ticketCreator, ILogsCollector logsCollector, string workDirectory) =>
            IssueReporter;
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
    }

    internal sealed class FakeFluidWindow : IFluidWindow
    {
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
