using System.Threading.Tasks;
using Elvera.Desktop.LogsCollection.Services;
using Elvera.Desktop.LogsCollection.UI.Services;
using Elvera.UI.Common.Utils.Commands;
using Elvera.Utils.Dispatching;

namespace Elvera.Desktop.LogsCollection.UI.ViewModels
{
    /// <summary>
    /// First page: report with a screen recording (submit), report with the logs only (secondary),
    /// or leave (tertiary).
    /// </summary>
    public class LandingPageViewModel : PageViewModelBase
    {
        private readonly IWindowService _windowService;
        private readonly IssueReportSession _session;

        public LandingPageViewModel(INavigationService navigationService,
            IMessageBoxService messageBoxService,
            ILogsCollectionMetricService metricService,
            IDispatcher dispatcher,
            IWindowService windowService,
            IssueReportSession session)
            : base(navigationService,
                messageBoxService,
                metricService,
                dispatcher,
                IssueReporterPageType.Landing,
                Resources.LandingPage_SubmitButtonText,
                isVideoPage: true)
        {
            _windowService = windowService;
            _session = session;
            SecondaryCommand = new NamedActionCommand(Resources.LandingPage_SecondaryCommandButtonText, _ => Continue(false, IssueReporterActionType.Secondary));
            TertiaryCommand = new NamedActionCommand(Resources.LandingPage_TertiaryCommandButtonText, _ => Leave());
        }

        public INamedCommand SecondaryCommand { get; }

        public INamedCommand TertiaryCommand { get; }

        public override string AccessibleDescription =>
            $"{Resources.LandingPage_Header}. {Resources.LandingPage_Body_Run1}{Resources.LandingPage_Body_Run2}{Resources.LandingPage_Body_Run3}{Resources.LandingPage_Body_Run4}";

        protected override Task OnSubmit(object obj)
        {
            Continue(true, IssueReporterActionType.Confirm);
            return Task.CompletedTask;
        }

        private void Continue(bool withRecording, IssueReporterActionType actionType)
        {
            MetricService.PageClick(PageType, actionType);
            _session.WithRecording = withRecording;
            NavigationService.NavigateTo(IssueReporterPageType.Consent);
        }

        private void Leave()
        {
            MetricService.PageClick(PageType, IssueReporterActionType.Cancel);
            _windowService.Close();
        }
    }
}
