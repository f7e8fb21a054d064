using Elvera.Common.Logging;

namespace Elvera.Desktop.LogsCollection.Services
{
    /// <summary>
    /// Writes the issue reporter's metrics to the app's log, which the collected logs carry to
    /// support.
    /// </summary>
    public class LogsCollectionMetricService : ILogsCollectionMetricService
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<LogsCollectionMetricService>();

        public void PageShow(IssueReporterPageType pageType) =>
            _logger.Info("Issue reporter: page {0} shown", pageType);

        public void PageClick(IssueReporterPageType pageType, IssueReporterActionType actionType) =>
            _logger.Info("Issue reporter: page {0}, {1} clicked", pageType, actionType);

        public void PopupShow(IssueReporterPopupType popupType) =>
            _logger.Info("Issue reporter: popup {0} shown", popupType);

        public void PopupClick(IssueReporterPopupType popupType, IssueReporterPopupActionType actionType) =>
            _logger.Info("Issue reporter: popup {0}, {1} clicked", popupType, actionType);
    }
}
