using System.Threading.Tasks;
using Elvera.Desktop.LogsCollection.Services;
using Elvera.Desktop.LogsCollection.UI.Services;
using Elvera.UI.Common.Utils.Commands;
using Elvera.Utils.Dispatching;

namespace Elvera.Desktop.LogsCollection.UI.ViewModels
{
    /// <summary>
    /// Asks leave to collect the logs (and the recording). Agreeing goes on to the recording, or,
    /// without one, collects the logs at once; cancelling, once confirmed, closes the window.
    /// </summary>
    public class ConsentPageViewModel : PageViewModelBase
    {
        private readonly IWindowService _windowService;
        private readonly IssueReportSession _session;
        private readonly NotificationService _notifications;

        public ConsentPageViewModel(INavigationService navigationService,
            IMessageBoxService messageBoxService,
            ILogsCollectionMetricService metricService,
            IDispatcher dispatcher,
            IWindowService windowService,
            IssueReportSession session,
            NotificationService notifications)
            : base(navigationService,
                messageBoxService,
                metricService,
                dispatcher,
                IssueReporterPageType.Consent,
                Resources.ConsentPage_SubmitButtonText)
        {
            _windowService = windowService;
            _session = session;
            _notifications = notifications;
            CancelCommand = new NamedActionCommand(Resources.ConsentPage_CancelButtonText, _ => _ = Cancel());
        }

        public INamedCommand CancelCommand { get; }

        public override string AccessibleDescription =>
            $"{Resources.ConsentPage_Header}. {Resources.ConsentPage_Body_Run1}{Resources.ConsentPage_Body_Run2}{Resources.ConsentPage_Body_Run3}{Resources.ConsentPage_Body_Run4}";

        protected override async Task OnSubmit(object obj)
        {
            MetricService.PageClick(PageType, IssueReporterActionType.Confirm);
            if (_session.WithRecording)
            {
                NavigationService.NavigateTo(IssueReporterPageType.StartRecording);
                return;
            }

            await _session.CollectLogsAsync();
            NavigationService.NavigateTo(IssueReporterPageType.ReportIssue, clearHistory: true);
            _notifications.Show(Resources.ToastNotification_LogsCollected_Success, NotificationType.Success);
        }

        private async Task Cancel()
        {
            MetricService.PageClick(PageType, IssueReporterActionType.Cancel);
            var result = await MessageBoxService.ShowAsync(Resources.MessageBox_CancelConsentDialog_Title,
                Resources.MessageBox_CancelConsentDialog_Message,
                Resources.MessageBox_CancelConsentDialog_Confirm,
                Resources.General_CancelButtonText,
                IssueReporterPopupType.CancelConsent);
            if (result == DialogResult.Ok)
            {
                _windowService.Close();
            }
        }
    }
}
