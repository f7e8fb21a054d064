using System.Collections.Generic;

namespace Elvera.UI.Classic.ToneDetector.Models
{
    /// <summary>
    /// The tones detected in the text, the strongest first.
    /// </summary>
    public class EmotionList
    {
        public EmotionList(IReadOnlyList<Emotion> emotions, bool brandTonesEnabled)
        {
            Emotions = emotions;
            BrandTonesEnabled = brandTonesEnabled;
        }

        public IReadOnlyList<Emotion> Emotions { get; }

        /// <summary>
        /// The organization's own tones are detected, so the card is titled by its name.
        /// </summary>
        public bool BrandTonesEnabled { get; }
    }
}
