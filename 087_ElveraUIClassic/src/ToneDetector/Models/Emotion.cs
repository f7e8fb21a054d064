using System.Windows.Media;

namespace Elvera.UI.Classic.ToneDetector.Models
{
    /// <summary>
    /// A tone detected in the text, with how sure the detection is and its picture.
    /// </summary>
    public class Emotion
    {
        public Emotion(string name, double confidence, bool isBrandTone, ImageSource icon)
        {
            Name = name;
            Confidence = confidence;
            IsBrandTone = isBrandTone;
            Icon = icon;
        }

        public string Name { get; }

        public double Confidence { get; }

        /// <summary>
        /// One of the tones the user's organization defined, rather than a general one.
        /// </summary>
        public bool IsBrandTone { get; }

        public ImageSource Icon { get; }

        public EmotionFeedback Feedback { get; set; }
    }
}
