using System;
using Elvera.UI.Classic.ToneDetector.Models;

namespace Elvera.Desktop.Main.Utils
{
    /// <summary>
    /// The tones found in the attached field's text, and who is told of them.
    /// </summary>
    public interface IEmotionController
    {
        /// <summary>
        /// The tones found last; null before any.
        /// </summary>
        EmotionList EmotionList { get; }

        IDisposable SubscribeListener(IEmotionControllerListener listener);

        /// <summary>
        /// A tone card can show: some tone was found and not all of them got the user's feedback.
        /// </summary>
        bool CanShowEmotionCard();
    }
}
