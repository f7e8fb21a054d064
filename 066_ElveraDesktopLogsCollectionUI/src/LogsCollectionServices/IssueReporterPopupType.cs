namespace Elvera.Desktop.LogsCollection.Services
{
    /// <summary>
    /// The message boxes of the issue reporter.
    /// </summary>
    public enum IssueReporterPopupType
    {
        CancelConsent,
        GoBackConsent,
        TimeLimitExceeded,
        CancelReport,
        StartOver,
        TryAgain,
        CouldNotSubmitTicket
    }
}
