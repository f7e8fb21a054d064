/*
 * Receives checker events for alerts found, changed and removed, updated emotions, finished checks
 * and finished plagiarism checks, and hands out alerts to add through HasAlertsToAdd and
 * GetNextAlertToAdd.
 */
using Elvera.Api.Data;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.ToneDetector;
using LanguageExt;

namespace Elvera.AddIn.Model
{
    public interface IDocCheckerAlertProcessor
    {
        bool HasAlertsToAdd { get; }
        void AlertChanged(AlertChanges alertChanges);
        void AlertFound(AlertFoundInfo alertFoundInfo);
        void AlertRemoved(Removed removeMessage);
        void EmotionsUpdated(IToneEmotions emotions);
        void Finished(FinishedInfo finishedInfo);
        void PlagiarismFinished(PlagiarismFinishedInfo plagiarismFinishedInfo);
        /// <summary>
        /// The LanguageExt Option lets this return no message instead of null.
        /// </summary>
        Option<SpellcheckingMessage> GetNextAlertToAdd();
    }
}
