/*
 * Feedback values on a detected emotion; Liked is 0 and thus the default.
 */
namespace Elvera.AddIn.Interfaces.ToneDetector
{
    public enum EmotionFeedback
    {
        Liked,
        Disliked,
        Like,
        Dislike
    }
}
