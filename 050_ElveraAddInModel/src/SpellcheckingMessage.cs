/*
 * Represents several kinds of message in a single class. Each private constructor sets exactly one
 * Is flag and the matching payload. The static New factories are the only way to build an
 * instance. Readers test the flags to find the kind, and every other flag stays false and every
 * other payload stays null.
 */
using Elvera.AddIn.Interfaces.ToneDetector;
using Elvera.Api.Data;

namespace Elvera.AddIn.Model
{
    public class SpellcheckingMessage
    {
        private SpellcheckingMessage(AlertFoundInfo alertFoundInfo)
        {
            IsAlertFound = true;
            AlertFoundInfo = alertFoundInfo;
        }
        /// <summary>
        /// Each factory's parameter is typed, so it always reaches its own constructor overload.
        /// Even a null payload therefore yields the intended kind with its flag set.
        /// </summary>
        public static SpellcheckingMessage NewAlertFound(AlertFoundInfo alert) => new SpellcheckingMessage(alert);

        
        private SpellcheckingMessage(FinishedInfo finishedInfo)
        {
            IsFinished = true;
            FinishedInfo = finishedInfo;
        }

        public static SpellcheckingMessage NewFinished(FinishedInfo finishedInfo) => new SpellcheckingMessage(finishedInfo);
        
        
        private SpellcheckingMessage(PlagiarismFinishedInfo plagiarismFinishedInfo)
        {
            IsPlagiarismFinished = true;
            PlagiarismFinishedInfo = plagiarismFinishedInfo;
        }

        public static SpellcheckingMessage NewPlagiarismFinished(PlagiarismFinishedInfo plagiarismFinishedInfo) => new SpellcheckingMessage(plagiarismFinishedInfo);
        
        
        private SpellcheckingMessage(AlertChanges alertChanges)
        {
            IsAlertChanges = true;
            AlertChanges = alertChanges;
        }

        public static SpellcheckingMessage NewAlertChanges(AlertChanges alertChanges) => new SpellcheckingMessage(alertChanges);
        
        
        private SpellcheckingMessage(Removed removed)
        {
            IsRemoved = true;
            Removed = removed;
        }
        public static SpellcheckingMessage NewRemoved(Removed removed) => new SpellcheckingMessage(removed);
        
        
        private SpellcheckingMessage(IToneEmotions emotions)
        {
            IsEmotions = true;
            Emotions = emotions;
        }
        public static SpellcheckingMessage NewEmotions(IToneEmotions emotions) => new SpellcheckingMessage(emotions);


        /// <summary>
        /// Only the flag matching the factory used is true. The paired payload is whatever that
        /// factory received.
        /// </summary>
        public bool IsAlertFound { get; }
        public AlertFoundInfo AlertFoundInfo { get; }
        
        public bool IsFinished { get;}
        public FinishedInfo FinishedInfo { get; }

        public bool IsPlagiarismFinished { get; }
        public PlagiarismFinishedInfo PlagiarismFinishedInfo { get; }
        
        public bool IsAlertChanges { get;}
        public AlertChanges AlertChanges { get; }
        
        public bool IsRemoved { get;}
        /// <summary>
        /// IsEmotions pairs with Emotions below, not with Removed next to it.
        /// </summary>
        public bool IsEmotions { get; }
        public Removed Removed { get; }
        public IToneEmotions Emotions { get; }
    }
}
