/*
 * Contract for syncing units with a Word document: an active flag, reset, building units from the
 * document, posting first and next commands, adding ranges to check, a processing-finished flag,
 * and handling orphan mistakes kept in a concurrent queue.
 */
using System.Collections.Concurrent;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using LanguageExt;
using NetOffice.WordApi;
using System.Collections.Generic;
using Elvera.AddIn.Interfaces;

namespace Elvera.AddIn.Model.Units
{
    public interface IXUnitsSync
    {
        bool Active { get; set; }
        /// <summary>
        /// A ConcurrentQueue lets items be enqueued and dequeued from different threads without
        /// extra locking.
        /// </summary>
        ConcurrentQueue<IMultirangeAlert> OrphanMistakes { get; }
        bool ProcessingFinished { get; }

        void Reset();
        /// <summary>
        /// censoredTextSearchType is an Option, so callers can pass None.
        /// </summary>
        void CreateUnitsFromDoc(Option<CensoredTextSearchType> censoredTextSearchType);
        void PostCommandFirst(bool fading);
        void PostCommandNext(XWordUnit prevUnit, bool fading);
        void AddRangeToCheck(Range range);
        void ProcessOrphanMistakes(List<XAlert> deletedMistakes);
        void DoNextUnitSyncTask();
        void TickProcessOrphanMistakesImproved();
    }
}
