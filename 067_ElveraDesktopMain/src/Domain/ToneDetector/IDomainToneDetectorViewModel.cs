using Elvera.UI.Classic.ToneDetector.Models;

namespace Elvera.Desktop.Main.Domain.ToneDetector
{
    /// <summary>
    /// The tones found in the field's text, with the user's feedback on them.
    /// </summary>
    public interface IDomainToneDetectorViewModel
    {
        void UserFeedback(Emotion emotion, EmotionFeedback feedback);
    }
}
