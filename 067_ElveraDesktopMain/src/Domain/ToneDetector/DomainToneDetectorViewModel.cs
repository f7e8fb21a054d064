using Elvera.Desktop.Main.Utils;
using Elvera.UI.Classic.ToneDetector.Models;

namespace Elvera.Desktop.Main.Domain.ToneDetector
{
    /// <summary>
    /// The tones of the field, whose feedback goes to the checking service through the emotion
    /// controller.
    /// </summary>
    public sealed class DomainToneDetectorViewModel : IDomainToneDetectorViewModel
    {
        private readonly EmotionController _emotionController;

        public DomainToneDetectorViewModel(EmotionController emotionController)
        {
            _emotionController = emotionController;
        }

        public void UserFeedback(Emotion emotion, EmotionFeedback feedback) => _emotionController.SendFeedback(emotion, feedback);
    }
}
