namespace Elvera.Domain.TextChecking.Suggestions.Feedback
{
    /// <summary>
    /// Where the user acted on a suggestion, reported with suggestion feedback.
    /// </summary>
    public enum FeedbackOrigin
    {
        TouchTypistIndividual,
        TouchTypistRevert,
        GenerateTextApply,
        CustomTone,
        Vbar,
        Hideish,
        UiScroll
    }
}
