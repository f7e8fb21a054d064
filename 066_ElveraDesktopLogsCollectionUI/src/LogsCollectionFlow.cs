using System;
using Elvera.Desktop.LogsCollection.Services;
using Elvera.Desktop.LogsCollection.UI.Services;
using Elvera.Desktop.LogsCollection.UI.ViewModels;
using Elvera.Utils.Dispatching;
using ScreenCapture;

namespace Elvera.Desktop.LogsCollection.UI
{
    /// <summary>
    /// One run of the issue reporter: its services, its pages and the window's view model. Start
    /// shows the first page.
    /// </summary>
    public class LogsCollectionFlow
    {
        /// <summary>
        /// How long a screen recording may run.
        /// </summary>
        public static readonly TimeSpan RecordingTimeLimit = TimeSpan.FromMinutes(5);

        private readonly IWindowService _windowService;
        private readonly IMessageBoxService _messageBoxService;
        private readonly ILogsCollectionMetricService _metricService;
        private readonly IDispatcher _dispatcher;
        private readonly ITicketCreator _ticketCreator;
        private readonly ScreenRecorder _screenRecorder;
        private readonly NotificationService _notifications = new NotificationService();
        private readonly IssueReportSession _session;

        public LogsCollectionFlow(IWindowService windowService,
            IDispatcher dispatcher,
            ILogsCollectionMetricService metricService,
            ITicketCreator ticketCreator,
            ILogsCollector logsCollector,
            ScreenRecorder screenRecorder,
            string workDirectory)
        {
            _windowService = windowService;
            _dispatcher = dispatcher;
            _metricService = metricService;
            _ticketCreator = ticketCreator;
            _screenRecorder = screenRecorder;
            _messageBoxService = new MessageBoxService(metricService);
            _session = new IssueReportSession(workDirectory, logsCollector);
            Navigation = new NavigationService(CreatePage);
            WindowViewModel = new LogsCollectionWindowViewModel(Navigation, _messageBoxService, metricService, _notifications);
        }

        public INavigationService Navigation { get; }

        public LogsCollectionWindowViewModel WindowViewModel { get; }

        public void Start() => Navigation.NavigateTo(IssueReporterPageType.Landing);

        private PageViewModelBase CreatePage(IssueReporterPageType pageType)
        {
            switch (pageType)
            {
                case IssueReporterPageType.Landing:
                    return new LandingPageViewModel(Navigation, _messageBoxService, _metricService, _dispatcher, _windowService, _session);
                case IssueReporterPageType.Consent:
                    return new ConsentPageViewModel(Navigation, _messageBoxService, _metricService, _dispatcher, _windowService, _session, _notifications);
                case IssueReporterPageType.StartRecording:
                    return new StartScreenRecordingPageViewModel(Navigation, _messageBoxService, _metricService, _dispatcher, _session, _screenRecorder);
                case IssueReporterPageType.RecordingInProgress:
                    return new RecordingInProgressPageViewModel(Navigation, _messageBoxService, _metricService, _dispatcher, _session, _screenRecorder, _notifications, RecordingTimeLimit);
                case IssueReporterPageType.ReportIssue:
                    return new ReportIssuePageViewModel(Navigation, _messageBoxService, _metricService, _dispatcher, _windowService, _session, _ticketCreator, _notifications);
                case IssueReporterPageType.TicketSubmitted:
                    return new FinalZendeskFlowPageViewModel(Navigation, _messageBoxService, _metricService, _windowService, _dispatcher);
                default:
                    throw new ArgumentOutOfRangeException(nameof(pageType), pageType, null);
            }
        }
    }
}
