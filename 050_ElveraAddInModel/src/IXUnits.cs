/*
 * Extends the unit list with check-revision state: the current revision number, the text
 * operations, a plagiarism diff and an applied-alert flag. It also covers syncing alerts into
 * units, adding, deleting and locating multirange alerts, and callbacks for finished revisions.
 */
using System;
using System.Collections.Generic;
using Elvera.Api.Data;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.Batteries;
using LanguageExt;
using Elvera.AddIn.Interfaces;

namespace Elvera.AddIn.Model
{
    public interface IXUnits : IXUnitList
    {
        bool CheckFinished { get; }
        int CurrentCheckRevision { get; set; }
        IEnumerable<CapiTextOperation> CurrentTextOperations { get; set; }
        XTextDiff PlagiarismTextDiff { get; }
        bool AppliedAlert { get; set; }

        void ClearRevisions();
        /// <summary>
        /// Takes a per-alert delete callback whose signature matches
        /// IDocCheckerAlerts.DeleteMultirangeAlert.
        /// </summary>
        void DeleteAllMultirangeAlerts(Action<IMultirangeAlert> deleteMultirangeAlert);
        bool SyncFoundAlert(IAlert alert);
        /// <summary>
        /// Besides the alert, takes a Func&lt;bool&gt; named for whether unit sync has finished,
        /// which the implementation can call.
        /// </summary>
        bool SyncReceivedAlertThreadSafe(IAlert alert, Func<bool> unitSyncFinished);
        /// <summary>
        /// The Option lets a new revision produce no diff instead of null.
        /// </summary>
        Option<XTextDiff> NewRevision();
        /// <summary>
        /// relatedRevision is a nullable int that defaults to null, so callers may leave it out.
        /// </summary>
        XTextDiff NewRevisionPlagiarism(int? relatedRevision = null);
        void OnFinishedRevision(int rev);
        void OnFinishedAlertsToAddRevision(int rev);
        Option<IAlert> FindSimilarAlert(IAlert newAlert);
        void AddAlert(IAlert newAlert);
        void AddMultirangeAlert(IMultirangeAlert newMultirangeAlert);
        void DeleteMultirangeAlert(IMultirangeAlert newMultirangeAlert);
        void Invalidate();
        int GetMultirangeAlertGlobalStart(IMultirangeAlert ma);
    }
}
