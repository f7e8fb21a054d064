using Elvera.UI.Classic.ToneDetector.Models;

namespace Elvera.Desktop.Main.Utils
{
    /// <summary>
    /// Told of the user's feedback on a tone, before and after the tone card takes it.
    /// </summary>
    public interface IEmotionFeedbackListener
    {
        void OnEmotionFeedbackReceivedBegin(Emotion emotion, EmotionFeedback feedback);

        void OnEmotionFeedbackReceivedEnd(Emotion emotion, EmotionFeedback feedback);
    }
}
