/*
 * Relays emotions pushed in from outside to subscribers of Emotions through a Subject. It also
 * sends the user's like or dislike for an emotion to the checker's spellchecking session. Feedback
 * is recorded on the emotion itself, which allows one submission per emotion.
 */
using System;
using System.Reactive.Subjects;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.ToneDetector;
using Elvera.AddIn.Utils;
using Elvera.Api.Interfaces;
using Elvera.Batteries;
using Elvera.Logging;

namespace Elvera.AddIn.Model.ToneDetector {
    public class ToneDetector : IToneDetector {
        private readonly IXChecker checker;
        private readonly ILoggerEx log = Logging.Logging.GetLogger<ToneDetector>();
        private readonly Subject<IToneEmotions> emotions = new Subject<IToneEmotions>();

        public ToneDetector(IXChecker checker) {
            this.checker = checker.CheckIfNull(nameof(checker));
        }

        public IObservable<IToneEmotions> Emotions => this.emotions;

        private ISpellcheckingSession ApiModel => this.checker.SpellcheckingSession.Value;

        public void EmotionsReceived(IToneEmotions newEmotions) {
            this.emotions.OnNext(newEmotions);
        }

        public void SendEmotionFeedback(IEmotion emotion, EmotionFeedback userFeedback) {
            if (emotion.UserFeedback.IsNone == false) {
                this.log.Warn($"Can't submit feedback '{userFeedback}' for {emotion.Name}. Already submitted.");
                return;
            }

            // The emotion is marked before sending, so a second call is refused even when no
            // session exists or the send fails.
            emotion.UserFeedback = userFeedback;

            // The call is skipped when the session is null, and LogError is given as the handler
            // for errors from the send.
            this.ApiModel?.EmotionFeedback(emotion.Name, ToApiFeedback(userFeedback)).StartAsTaskSafe(null, this.LogError);
        }
        /// <summary>
        /// Only Like and Dislike map to API values; anything else throws ArgumentException.
        /// </summary>
        private static Api.Data.Feedback ToApiFeedback(EmotionFeedback feedback) {
            switch (feedback) {
                case EmotionFeedback.Like:
                    return Api.Data.Feedback.Like;
                case EmotionFeedback.Dislike:
                    return Api.Data.Feedback.Dislike;
                default:
                    throw new ArgumentException($"Unknown tone feedback: '{feedback}'");
            }
        }

        private void LogError(AggregateException exception) {
            this.log.ErrorException("Error sending emotion feedback", exception);
        }
    }
}
