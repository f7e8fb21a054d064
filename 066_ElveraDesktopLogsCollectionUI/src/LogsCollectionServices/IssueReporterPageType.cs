namespace Elvera.Desktop.LogsCollection.Services
{
    /// <summary>
    /// The pages of the issue reporter, in the order the flow shows them.
    /// </summary>
    public enum IssueReporterPageType
    {
        Landing,
        Consent,
        StartRecording,
        RecordingInProgress,
        ReportIssue,
        TicketSubmitted
    }
}
