namespace Elvera.Domain.TextChecking.TouchTypist
{
    /// <summary>
    /// The touch typist's switches, read each time they are used.
    /// </summary>
    public interface ITouchTypistSettings
    {
        bool IsTouchTypistEnabled { get; }

        bool IsNewTriggerEnabled { get; }

        bool IsTouchTypistTcFixesEnabledAll { get; }

        bool IsTouchTypistProminentTooltipEnabled { get; }

        bool IsTouchTypistApplyStopActiveFixEnabled { get; }

        TriggerOperationMode TriggerOperationMode { get; }
    }
}
