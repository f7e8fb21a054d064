using System;
using LanguageExt;

namespace Elvera.AddIn.Interfaces.ToneDetector
{
    public interface IEmotion
    {
        String Name { get; }
        String Emoji { get; }
        double Confidence { get; }
        IntensityValues IntensityLevel { get; }

        /// <summary>
        /// FYI about brandTone meaning:
        ///
        /// Brand Tone measures how on brand a passage is
        /// relative to the organization’s brand ‘style guide.’
        /// Which means, the tone dimension applies only when the organization's administrator sets up a brand tone
        /// for one of the available emotions.
        /// </summary>
        BrandToneLabel BrandToneLabel { get; }

        /// <summary>
        /// Option rather than null, so callers match on Some or None.
        /// </summary>
        Option<string> BrandToneDescription { get; }
        
        /// <summary>
        /// Settable Option; None is the only way to express no feedback, since every
        /// EmotionFeedback member is a real choice.
        /// </summary>
        Option<EmotionFeedback> UserFeedback { get; set; }
    }
}
