/*
 * Collects checker callbacks into one thread-safe first-in-first-out queue of SpellcheckingMessage
 * values: found, changed and removed alerts, finish and plagiarism-finish notices, and tone
 * updates. Each callback wraps its payload in the matching message case and enqueues it without
 * blocking, so callers on any thread can report results while a consumer later drains them in
 * arrival order through HasAlertsToAdd and GetNextAlertToAdd.
 */
using System;
using System.Collections.Concurrent;
using Elvera.Api.Data;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.ToneDetector;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.AddIn.Model
{
    public class DocCheckerAlertProcessor : IDocCheckerAlertProcessor
    {
        private readonly ConcurrentQueue<SpellcheckingMessage> alertsToAdd;
        
        public DocCheckerAlertProcessor()
        {
            alertsToAdd = new ConcurrentQueue<SpellcheckingMessage>();
        }

        /// <summary>
        /// A snapshot only: another thread may enqueue or dequeue right after it is read, so
        /// consumers should still handle None from GetNextAlertToAdd.
        /// </summary>
        public bool HasAlertsToAdd => alertsToAdd.Count > 0;

        public void AlertFound(AlertFoundInfo alertFoundInfo)
        {
            Enqueue(SpellcheckingMessage.NewAlertFound, alertFoundInfo);
        }

        public void Finished(FinishedInfo finishedInfo)
        {
            Enqueue(SpellcheckingMessage.NewFinished, finishedInfo);
        }

        public void PlagiarismFinished(PlagiarismFinishedInfo plagiarismFinishedInfo)
        {
            Enqueue(SpellcheckingMessage.NewPlagiarismFinished, plagiarismFinishedInfo);
        }

        public void AlertRemoved(Removed removeMessage)
        {
            Enqueue(SpellcheckingMessage.NewRemoved, removeMessage);
        }

        public void EmotionsUpdated(IToneEmotions emotions)
        {
            Enqueue(SpellcheckingMessage.NewEmotions, emotions);
        }

        public void AlertChanged(AlertChanges alertChanges)
        {
            Enqueue(SpellcheckingMessage.NewAlertChanges, alertChanges);
        }

        public Option<SpellcheckingMessage> GetNextAlertToAdd()
        {
            // Never blocks: an empty queue yields None instead of waiting.
            return alertsToAdd.TryDequeue(out var message) ? Some(message) : None;
        }

        /// <summary>
        /// The constructor delegate picks the message case, so every public callback shares this
        /// single enqueue path.
        /// </summary>
        private void Enqueue<T>(Func<T, SpellcheckingMessage> constructor, T info)
        {
            alertsToAdd.Enqueue(constructor(info));
        }
    }
}
