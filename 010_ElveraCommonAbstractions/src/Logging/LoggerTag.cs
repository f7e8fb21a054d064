namespace Elvera.Common.Logging
{
    /// <summary>
    /// Tags that DebugTagged attaches to an event, so log readers can filter one feature's lines.
    /// </summary>
    public enum LoggerTag
    {
        Editor,
        ServerLogs,
        TouchTypist,
        TouchTypistPreview,
        fluidTouchTypist,
        EXPERIMENT_TREATMENT,
        GATE_TREATMENT,
    }
}
