namespace Elvera.Desktop.LogsCollection.Services
{
    /// <summary>
    /// The buttons of a page that are counted.
    /// </summary>
    public enum IssueReporterActionType
    {
        Confirm,
        Secondary,
        Cancel,
        Back,
        StartOver
    }
}
