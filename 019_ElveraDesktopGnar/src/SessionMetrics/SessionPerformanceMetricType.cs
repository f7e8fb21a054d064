namespace Elvera.Desktop.Gnar.SessionMetrics
{
    /// <summary>
    /// The performance metrics sent with a session: how many operations of each kind ran.
    /// </summary>
    public enum SessionPerformanceMetricType
    {
        AutomationOperationCount,
        AccessibleOperationCount,
        OfficeApiOperationCount,
        OsHookExecutionCount,
        TextSelectionCount,
        TextInsertionCount
    }
}
