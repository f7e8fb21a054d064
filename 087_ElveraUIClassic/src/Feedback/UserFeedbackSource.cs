namespace Elvera.UI.Classic.Feedback
{
    /// <summary>
    /// Where the user asked to send feedback from.
    /// </summary>
    public enum UserFeedbackSource
    {
        BlueEmptyState,
        VBars,
        Cheetah
    }
}
