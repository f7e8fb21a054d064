using Elvera.UI.Classic.ToneDetector.Models;

namespace Elvera.Desktop.Main.Utils
{
    public interface IEmotionControllerListener
    {
        void OnEmotionDetected(EmotionList emotionList);

        void OnEmotionLost();
    }
}
