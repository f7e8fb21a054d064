namespace Elvera.UI.Classic.ToneDetector.Models
{
    /// <summary>
    /// The user's rating of a detected tone; Undefined until the user rates it.
    /// </summary>
    public enum EmotionFeedback
    {
        Undefined,
        Positive,
        Negative
    }
}
