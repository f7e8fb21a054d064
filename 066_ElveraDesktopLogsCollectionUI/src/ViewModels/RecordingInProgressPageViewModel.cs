using System;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Desktop.LogsCollection.Services;
using Elvera.Desktop.LogsCollection.UI.Services;
using Elvera.Utils.Dispatching;
using ScreenCapture;

namespace Elvera.Desktop.LogsCollection.UI.ViewModels
{
    /// <summary>
    /// While the screen is recorded. Stopping (or reaching the time limit, once the user agrees)
    /// collects the logs with the recording and goes on to the report.
    /// </summary>
    public class RecordingInProgressPageViewModel : PageViewModelBase
    {
        private readonly IssueReportSession _session;
        private readonly ScreenRecorder _screenRecorder;
        private readonly NotificationService _notifications;
        private readonly TimeSpan _timeLimit;
        private CancellationTokenSource _timeLimitCancellation;

        public RecordingInProgressPageViewModel(INavigationService navigationService,
            IMessageBoxService messageBoxService,
            ILogsCollectionMetricService metricService,
            IDispatcher dispatcher,
            IssueReportSession session,
            ScreenRecorder screenRecorder,
            NotificationService notifications,
            TimeSpan timeLimit)
            : base(navigationService,
                messageBoxService,
                metricService,
                dispatcher,
                IssueReporterPageType.RecordingInProgress,
                Resources.RecordingInProgressPage_SubmitButton_Text)
        {
            _session = session;
            _screenRecorder = screenRecorder;
            _notifications = notifications;
            _timeLimit = timeLimit;
        }

        public override string AccessibleDescription =>
            $"{Resources.RecordingInProgressPage_Header}. {Resources.RecordingInProgressPage_Body_Run1}{Resources.RecordingInProgressPage_Body_Run2}";

        /// <summary>
        /// The time limit counts from when the page shows.
        /// </summary>
        public override void OnNavigatedTo()
        {
            base.OnNavigatedTo();
            _timeLimitCancellation = new CancellationTokenSource();
            Task.Delay(_timeLimit, _timeLimitCancellation.Token)
                .ContinueWith(_ => Dispatcher.InvokeAsync(() => _ = OnTimeLimitReached()), TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        public override void OnNavigatedFrom() => _timeLimitCancellation?.Cancel();

        protected override Task OnSubmit(object obj)
        {
            MetricService.PageClick(PageType, IssueReporterActionType.Confirm);
            _timeLimitCancellation?.Cancel();
            _screenRecorder.Stop();
            return CollectLogs();
        }

        /// <summary>
        /// Declining records again from the start page.
        /// </summary>
        private async Task OnTimeLimitReached()
        {
            _screenRecorder.Stop();
            var result = await MessageBoxService.ShowAsync(Resources.RecordingInProgressPage_TimeLimitExceededConsentDialog_Title,
                Resources.RecordingInProgressPage_TimeLimitExceededConsentDialog_Message,
                Resources.RecordingInProgressPage_TimeLimitExceededConsentDialog_Confirm,
                Resources.General_CancelButtonText,
                IssueReporterPopupType.TimeLimitExceeded);
            if (result == DialogResult.Ok)
            {
                await CollectLogs();
            }
            else
            {
                NavigationService.NavigateTo(IssueReporterPageType.StartRecording, clearHistory: true);
            }
        }

        private async Task CollectLogs()
        {
            await _session.CollectLogsAsync();
            NavigationService.NavigateTo(IssueReporterPageType.ReportIssue, clearHistory: true);
            _notifications.Show(Resources.ToastNotification_LogsCollected_Success, NotificationType.Success);
        }
    }
}
