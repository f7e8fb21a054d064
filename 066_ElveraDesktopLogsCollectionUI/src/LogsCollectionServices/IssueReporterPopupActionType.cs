namespace Elvera.Desktop.LogsCollection.Services
{
    public enum IssueReporterPopupActionType
    {
        Ok,
        Cancel
    }
}
