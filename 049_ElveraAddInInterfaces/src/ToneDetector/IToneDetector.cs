using System;

namespace Elvera.AddIn.Interfaces.ToneDetector
{
    public interface IToneDetector
    {
        /// <summary>
        /// IObservable, so consumers subscribe for each new set of emotions rather than poll.
        /// </summary>
        IObservable<IToneEmotions> Emotions { get; }

        void EmotionsReceived(IToneEmotions emotions);

        /// <summary>
        /// Sends feedback in case user doesn't agree with received emotion.
        /// </summary>
        void SendEmotionFeedback(IEmotion emotion, EmotionFeedback userFeedback);
    }
}
