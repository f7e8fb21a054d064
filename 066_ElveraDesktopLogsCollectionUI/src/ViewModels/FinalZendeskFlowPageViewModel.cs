/*
 * View model for the closing page shown after a ticket is submitted. It registers with the base
 * class as the TicketSubmitted page with a Done button. On submit it records a confirm-click
 * metric and then closes the window through the window service.
 */
using Elvera.Desktop.LogsCollection.Services;
using Elvera.Desktop.LogsCollection.UI.Services;
using Elvera.Utils.Dispatching;
using System.Threading.Tasks;

namespace Elvera.Desktop.LogsCollection.UI.ViewModels
{
    public class FinalZendeskFlowPageViewModel : PageViewModelBase
    {
        private readonly IWindowService _windowService;

        public FinalZendeskFlowPageViewModel(INavigationService navigationService,
            IMessageBoxService messageBoxService,
            ILogsCollectionMetricService metricService,
            IWindowService windowService,
            IDispatcher dispatcher)
            : base(navigationService,
                messageBoxService,
                metricService,
                dispatcher,
                IssueReporterPageType.TicketSubmitted,
                Resources.General_DoneButtonText,
                isVideoPage: true)
        {
            _windowService = windowService;
        }

        public override string AccessibleDescription => $"{Resources.FinalPage_Header}. {Resources.FinalZendeskFlowPage_Body}";

        /// <summary>
        /// Does all its work synchronously and returns an already completed task. The metric is
        /// recorded before the window closes.
        /// </summary>
        protected override Task OnSubmit(object obj)
        {
            MetricService.PageClick(IssueReporterPageType.TicketSubmitted, IssueReporterActionType.Confirm);

            _windowService.Close();

            return Task.CompletedTask;
        }
    }
}
