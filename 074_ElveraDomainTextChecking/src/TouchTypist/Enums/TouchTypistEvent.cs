namespace Elvera.Domain.TextChecking.TouchTypist.Enums
{
    /// <summary>
    /// Steps of one touch-typist round, timed from one to the next.
    /// </summary>
    public enum TouchTypistEvent
    {
        WritingStopped,
        Triggered,
        HintShown,
        HintHidden,
        ApplyTriggered,
        SuggestionSkipped
    }
}
