using System.Threading.Tasks;
using Elvera.Desktop.LogsCollection.Services;
using Elvera.Desktop.LogsCollection.UI.Services;
using Elvera.UI.Common.Utils.Commands;
using Elvera.Utils.Dispatching;
using ScreenCapture;

namespace Elvera.Desktop.LogsCollection.UI.ViewModels
{
    /// <summary>
    /// Starts the screen recording once the user accepted its time limit; going back asks first.
    /// </summary>
    public class StartScreenRecordingPageViewModel : PageViewModelBase
    {
        private readonly IssueReportSession _session;
        private readonly ScreenRecorder _screenRecorder;

        public StartScreenRecordingPageViewModel(INavigationService navigationService,
            IMessageBoxService messageBoxService,
            ILogsCollectionMetricService metricService,
            IDispatcher dispatcher,
            IssueReportSession session,
            ScreenRecorder screenRecorder)
            : base(navigationService,
                messageBoxService,
                metricService,
                dispatcher,
                IssueReporterPageType.StartRecording,
                Resources.StartScreenRecordingPage_SubmitButton_Text)
        {
            _session = session;
            _screenRecorder = screenRecorder;
            CancelCommand = new NamedActionCommand(Resources.StartScreenRecordingPage_CancelCommandButton_Text, _ => _ = GoBack());
        }

        public INamedCommand CancelCommand { get; }

        public override string AccessibleDescription =>
            $"{Resources.StartScreenRecordingPage_Header}. {Resources.StartScreenRecordingPage_Body_Run1}{Resources.StartScreenRecordingPage_Body_Run2}{Resources.StartScreenRecordingPage_Body_Run3}";

        protected override async Task OnSubmit(object obj)
        {
            MetricService.PageClick(PageType, IssueReporterActionType.Confirm);
            var result = await MessageBoxService.ShowAsync(Resources.StartScreenRecordingPage_TimeLimitExceededConsentDialog_Title,
                Resources.StartScreenRecordingPage_TimeLimitExceededConsentDialog_Message,
                Resources.StartScreenRecordingPage_TimeLimitExceededConsentDialog_Confirm,
                Resources.General_CancelButtonText,
                IssueReporterPopupType.TimeLimitExceeded);
            if (result != DialogResult.Ok)
            {
                return;
            }

            _screenRecorder.Start(_session.RecordingFilePath);
            NavigationService.NavigateTo(IssueReporterPageType.RecordingInProgress, clearHistory: true);
        }

        private async Task GoBack()
        {
            MetricService.PageClick(PageType, IssueReporterActionType.Back);
            var result = await MessageBoxService.ShowAsync(Resources.General_AppName,
                Resources.StartScreenRecordingPage_GoBackConsentDialog_Message,
                Resources.StartScreenRecordingPage_CancelCommandButton_Text,
                Resources.General_CancelButtonText,
                IssueReporterPopupType.GoBackConsent);
            if (result == DialogResult.Ok)
            {
                NavigationService.GoBack();
            }
        }
    }
}
