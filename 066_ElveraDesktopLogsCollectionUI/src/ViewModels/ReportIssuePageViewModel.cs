using System;
using System.Threading.Tasks;
using Elvera.Common.Logging;
using Elvera.Desktop.LogsCollection.Services;
using Elvera.Desktop.LogsCollection.UI.Services;
using Elvera.UI.Common.Utils.Commands;
using Elvera.Utils.Dispatching;

namespace Elvera.Desktop.LogsCollection.UI.ViewModels
{
    /// <summary>
    /// The report itself: the user describes the issue and the page files it as a ticket with the
    /// collected logs attached.
    /// </summary>
    public class ReportIssuePageViewModel : PageViewModelBase
    {
        public const int DescriptionMaxLength = 2000;

        private static readonly ILogger _logger = LoggingManager.GetLogger<ReportIssuePageViewModel>();

        private readonly IWindowService _windowService;
        private readonly IssueReportSession _session;
        private readonly ITicketCreator _ticketCreator;
        private readonly NotificationService _notifications;
        private string _description;
        private string _email;
        private string _applicationName;

        public ReportIssuePageViewModel(INavigationService navigationService,
            IMessageBoxService messageBoxService,
            ILogsCollectionMetricService metricService,
            IDispatcher dispatcher,
            IWindowService windowService,
            IssueReportSession session,
            ITicketCreator ticketCreator,
            NotificationService notifications)
            : base(navigationService,
                messageBoxService,
                metricService,
                dispatcher,
                IssueReporterPageType.ReportIssue,
                Resources.ReportIssuePage_SubmitButtonText)
        {
            _windowService = windowService;
            _session = session;
            _ticketCreator = ticketCreator;
            _notifications = notifications;
            CancelCommand = new NamedActionCommand(Resources.General_CancelButtonText, _ => _ = Cancel());
            StartOverCommand = new NamedActionCommand(Resources.LogsCollectedInfoPane_StartOver, _ => _ = StartOver());
        }

        public INamedCommand CancelCommand { get; }

        public INamedCommand StartOverCommand { get; }

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        /// <summary>
        /// The app in which the issue happened.
        /// </summary>
        public string ApplicationName
        {
            get => _applicationName;
            set => SetProperty(ref _applicationName, value);
        }

        /// <summary>
        /// A description is required, and at most DescriptionMaxLength characters long.
        /// </summary>
        [ComputedProperty(nameof(Description))]
        public bool CanSubmit => !string.IsNullOrWhiteSpace(Description) && Description.Length <= DescriptionMaxLength;

        public bool HasRecording => _session.WithRecording;

        public override string AccessibleDescription => $"{Resources.ReportIssuePage_Header}. {Resources.ReportIssuePage_Body}";

        protected override async Task OnSubmit(object obj)
        {
            if (!CanSubmit)
            {
                return;
            }

            MetricService.PageClick(PageType, IssueReporterActionType.Confirm);
            await CreateTicket();
        }

        /// <summary>
        /// A refusal of the ticket service may be retried; any other failure ends the report.
        /// </summary>
        private async Task CreateTicket()
        {
            try
            {
                await _ticketCreator.Zendesk(BuildTicket());
            }
            catch (TicketCreatorException exception)
            {
                _logger.Warn(exception, "Issue reporter: the ticket service refused the ticket");
                var retry = await MessageBoxService.ShowAsync(Resources.ReportIssuePage_TryAgainDialog_Title,
                    Resources.ReportIssuePage_TryAgainDialog_Message,
                    Resources.ReportIssuePage_TryAgainDialog_Confirm,
                    Resources.General_CancelButtonText,
                    IssueReporterPopupType.TryAgain);
                if (retry == DialogResult.Ok)
                {
                    await CreateTicket();
                }
                else
                {
                    _notifications.Show(Resources.General_ZendeskTicketCreation_Failed, NotificationType.Warning);
                }

                return;
            }
            catch (Exception exception)
            {
                _logger.Error(exception, "Issue reporter: the ticket could not be filed");
                var close = await MessageBoxService.ShowAsync(Resources.ReportIssuePage_CouldNotSubmitTicket_Title,
                    Resources.ReportIssuePage_CouldNotSubmitTicket_Message,
                    Resources.ReportIssuePage_CouldNotSubmitTicket_Confirm,
                    Resources.General_CancelButtonText,
                    IssueReporterPopupType.CouldNotSubmitTicket);
                if (close == DialogResult.Ok)
                {
                    _windowService.Close();
                }

                return;
            }

            NavigationService.NavigateTo(IssueReporterPageType.TicketSubmitted, clearHistory: true);
        }

        private Ticket BuildTicket() => new Ticket
        {
            Subject = string.IsNullOrWhiteSpace(ApplicationName) ? "Desktop issue report" : $"Desktop issue report: {ApplicationName}",
            Comment = string.IsNullOrWhiteSpace(Email) ? Description : $"{Description}\n\nContact: {Email}",
            ReportId = _session.ReportId,
            Tags = new[] { "desktop_issue_reporter" },
            IsPublic = false,
            AttachmentFilePath = _session.LogsArchivePath,
        };

        private async Task Cancel()
        {
            MetricService.PageClick(PageType, IssueReporterActionType.Cancel);
            var result = await MessageBoxService.ShowAsync(Resources.ReportIssuePage_CancelConsentDialog_Title,
                Resources.ReportIssuePage_CancelConsentDialog_Message,
                Resources.ReportIssuePage_CancelConsentDialog_Confirm,
                Resources.ReportIssuePage_CancelConsentDialog_Cancel,
                IssueReporterPopupType.CancelReport);
            if (result == DialogResult.Ok)
            {
                _windowService.Close();
            }
        }

        /// <summary>
        /// Drops what was collected and records again, or, without a recording, begins anew.
        /// </summary>
        private async Task StartOver()
        {
            MetricService.PageClick(PageType, IssueReporterActionType.StartOver);
            var result = await MessageBoxService.ShowAsync(Resources.ReportIssuePage_StartOverConsentDialog_Title,
                Resources.ReportIssuePage_StartOverConsentDialog_Message,
                Resources.ReportIssuePage_StartOverConsentDialog_Confirm,
                Resources.General_CancelButtonText,
                IssueReporterPopupType.StartOver);
            if (result == DialogResult.Ok)
            {
                _session.Discard();
                NavigationService.NavigateTo(_session.WithRecording ? IssueReporterPageType.StartRecording : IssueReporterPageType.Landing, clearHistory: true);
            }
        }
    }
}
