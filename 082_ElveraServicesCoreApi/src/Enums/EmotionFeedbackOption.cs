namespace Elvera.Services.CoreApi.Enums
{
    /// <summary>
    /// The user's verdict on a detected tone.
    /// </summary>
    public enum EmotionFeedbackOption
    {
        Positive,
        Negative,
    }
}
