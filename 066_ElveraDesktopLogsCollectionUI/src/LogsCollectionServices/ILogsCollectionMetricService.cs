namespace Elvera.Desktop.LogsCollection.Services
{
    /// <summary>
    /// Counts what the user sees and clicks in the issue reporter.
    /// </summary>
    public interface ILogsCollectionMetricService
    {
        void PageShow(IssueReporterPageType pageType);

        void PageClick(IssueReporterPageType pageType, IssueReporterActionType actionType);

        void PopupShow(IssueReporterPopupType popupType);

        void PopupClick(IssueReporterPopupType popupType, IssueReporterPopupActionType actionType);
    }
}
