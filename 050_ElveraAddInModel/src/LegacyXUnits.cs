/*
 * Extends the unit list with numbered revision snapshots for checking. NewRevision copies the live
 * units, diffs them against the nearest stored earlier snapshot, and files both the copy and the
 * diff's text operations under the next revision number. Alerts computed for an older revision are
 * brought forward by applying the text operations of every later revision, plus any pending edits
 * in CurrentTextOperations. SyncAlert then locates the unit each alert falls into.
 * OnFinishedRevision and OnFinishedAlertsToAddRevision prune snapshots and operations as revisions
 * complete. Shared state is read under lock(this), while alert transforms run outside it.
 */
using Elvera.Api.Data;
using Elvera.AddIn.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using Elvera.Api;
using Elvera.Logging;

namespace Elvera.AddIn.Model
{
    public class LegacyXUnits : LegacyXUnitList, IXUnits
    {
        private static readonly ILoggerEx Logger = Elvera.Logging.Logging.GetLogger<LegacyXUnits>();
        /// <summary>
        /// Snapshot that received alerts are located in; NewRevision and Invalidate set it.
        /// </summary>
        private IXUnitList currentUnitsSynced;
        /// <summary>
        /// Text operations for edits made since the last stored revision; NewRevision resets it to
        /// null and Invalidate fills it.
        /// </summary>
        public IEnumerable<CapiTextOperation> CurrentTextOperations { get; set; }
        /// <summary>
        /// -1 means no revision has been issued yet, so the first NewRevision produces revision 0.
        /// </summary>
        public int CurrentCheckRevision { get; set; }
        public bool CheckFinished
        {
            get
            {
                lock (this)
                {
                    // Stays true only if every stored revision number is marked finished, which
                    // also holds when none are stored.
                    var finished = true;
                    foreach (var rev in _revisions.Keys)
                    {
                        if (!_revisionsToDelete.Contains(rev))
                            finished = false;
                    }

                    return finished;
                }
            }
        }

        public Dictionary<int, IXUnitList> _revisions = new Dictionary<int, IXUnitList>(10);
        private List<int> _revisionsToDelete = new List<int>(10);

        /// <summary>
        /// Kept sorted by revision number, so the Where filters below gather operations in revision
        /// order.
        /// </summary>
        private readonly SortedList<int, IEnumerable<CapiTextOperation>> revisionTextOperations = new SortedList<int, IEnumerable<CapiTextOperation>>();
        private readonly SortedSet<int> revisionTextOpsToDelete = new SortedSet<int>();

        private LegacyXUnits()
        {
            CurrentCheckRevision = -1;
        }

        public static IXUnits Create()
        {
            return new LegacyXUnits();
        }

        public void ClearRevisions()
        {
            lock (this)
            {
                CurrentCheckRevision = -1;
                _revisions.Clear();
                _revisionsToDelete.Clear();
                revisionTextOperations.Clear();
                revisionTextOpsToDelete.Clear();
            }
        }

        /// <summary>
        /// Marks rev finished, then drops finished snapshots oldest first while more than two
        /// remain; with snapshots {0, 1, 2} and finished [0, 1], only 0 is removed. A finished
        /// number with no snapshot is still consumed from the list.
        /// </summary>
        public void OnFinishedRevision(int rev)
        {
            lock (this)
            {
                _revisionsToDelete.Add(rev);
                _revisionsToDelete.Sort();
                while (_revisions.Count > 2 && _revisionsToDelete.Count > 0)
                {
                    _revisions.Remove(_revisionsToDelete[0]);
                    _revisionsToDelete.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Operations are released strictly in order: with stored keys {3, 4} and only 4 finished,
        /// 3 &gt;= 4 fails and nothing goes. Once 3 finishes, both 3 and 4 are removed and each is
        /// passed to OnFinishedRevision; the nested lock is re-entrant.
        /// </summary>
        public void OnFinishedAlertsToAddRevision(int rev)
        {
            lock (this)
            {
                revisionTextOpsToDelete.Add(rev);
                while (revisionTextOperations.Count > 0 && revisionTextOpsToDelete.Count > 0 && revisionTextOperations.Keys.First() >= revisionTextOpsToDelete.Min)
                {
                    var node = revisionTextOpsToDelete.Min;
                    revisionTextOperations.Remove(node);
                    revisionTextOpsToDelete.Remove(node);
                    
                    OnFinishedRevision(node);
                }
            }
        }

        public void DeleteAll(Action<XAlert> deleteAlert)
        {
            lock (this)
            {
                foreach (var u in _units)
                {
                    // Each unit removes its own alerts through the callback before the list is
                    // emptied.
                    u.Delete(deleteAlert);
                }
                _units.Clear();
            }
        }

  
        /// <summary>
        /// Searches downward from the given number for the nearest stored snapshot; when none
        /// exists, it returns null and prevRevisionNumber ends at -1.
        /// </summary>
        private IXUnitList GetPrevSentRevision(int currentCheckRevision, out int prevRevisionNumber)
        {
            IXUnitList pl = null;
            var revTemp = currentCheckRevision;
            for (; revTemp >= 0; revTemp--)
            {
                if (_revisions.TryGetValue(revTemp, out pl))
                {
                    prevRevisionNumber = revTemp;
                    return pl;
                }
            }
            prevRevisionNumber = revTemp;
            return pl;
        }

        public bool SyncReceivedAlertThreadSafe(XAlert alert, Func<bool> unitSyncFinished)
        {
            List<KeyValuePair<int, IEnumerable<CapiTextOperation>>> textOperations;
            bool unitSyncFinishedResult;
            bool currentOpsNull;
            IXUnitList unitsCopy = null;

            lock (this)
            {
                // Operations of every revision newer than the alert's are gathered under the lock
                // in key order, so the transform can run outside it.
                textOperations = revisionTextOperations.Where(pair => pair.Key > alert.Rev)
                    .ToList();

                // The callback and the pending-edit check are evaluated inside the same lock, so
                // they describe one consistent moment.
                unitSyncFinishedResult = unitSyncFinished();
                currentOpsNull = CurrentTextOperations == null;
                
                if (unitSyncFinishedResult && currentOpsNull)
                {
                    // A snapshot copy is taken only when locating is possible now: the caller's
                    // sync is finished and no edits are pending.
                    unitsCopy = currentUnitsSynced.Copy();
                }
            }

            var operationslist =
                textOperations.Select(pair => pair.Value).SelectMany(list => list).ToList();

            // Example: an alert of revision 2 with operations stored for 3 and 5 gets SyncRev 5;
            // with none newer, it keeps its own revision.
            var countOfRevisionsToTransformOnList = textOperations.Any() ? textOperations.Last().Key : alert.Rev;

            var isAlertTextChanged = alert.Transform(operationslist);

            alert.SyncRev = countOfRevisionsToTransformOnList;
            // While sync is unfinished or edits are pending, the alert is reported as fine without
            // locating it; SyncFoundAlert later applies pending edits.
            return !(unitSyncFinishedResult && currentOpsNull) || SyncAlertAndCheckForChanges(alert, unitsCopy, isAlertTextChanged);
        }

        private bool SyncAlertAndCheckForChanges(XAlert alert, IXUnitList unitsCopy, bool isAlertTextChanged)
        {
            var synced = SyncAlert(alert, unitsCopy);
            if (!synced)
            {
                // Not synced so can't check for true text change
                return false;
            }

            // Changed text is accepted for updatable alerts, or for plagiarism alerts whose
            // current text still matches the start of their original text.
            if (isAlertTextChanged && !alert.IsUpdatable)
            {
                if (alert.IsPlagiarism 
                    && alert.Text.Length <= alert.OriginalText.Length
                    && alert.OriginalText.Substring(0, alert.Text.Length).EqualsToAlertText(alert.Text))
                {
                    return true;
                }
                Logger.Warn("ALERT UNIT NOT FOUND for #" + alert.AlertId +
                            ": Document text doesn't match alert text");
                return false;
            }

            return true;
        }

        public bool SyncFoundAlert(XAlert alert)
        {
            // Collects operations newer than the alert's SyncRev, then appends any pending edits
            // so the alert reaches the live text.
            var textOperations =
                revisionTextOperations.Where(pair => pair.Key > alert.SyncRev)
                    .Select(pair => pair.Value)
                    .SelectMany(list => list)
                    .ToList();

            if (CurrentTextOperations != null)
                textOperations.AddRange(CurrentTextOperations);

            if (textOperations.Any())
            {
                var changed = alert.Transform(textOperations);
                return SyncAlertAndCheckForChanges(alert, null, changed);
            }

            // With no operations to apply, the alert's earlier position is kept without locating
            // its unit again.
            return true;
        }

        public bool SyncAlert(XAlert alert, IXUnitList units = null)
        {
            var unitsToSearch = units != null ? units : this;
            // pos is used below as the offset of the alert start inside u's text.
            var u = DocChecker.GetUnitForPosition(alert.GlobalStart, unitsToSearch, out var pos);
            if (u == null)
            {
                Logger.Warn("ALERT UNIT NOT FOUND for #" + alert.AlertId +
                            ": Alert coordinates don't fit into any unit from the revision.");
                alert.Unit = null;
                return false;
            }
            // Example: a unit of 10 characters with pos 8 and an alert 5 long gives 13 > 10, so
            // the alert runs past the unit. Only plagiarism alerts then take their text from the
            // full live document text.
            if (pos + alert.GlobalEnd - alert.GlobalStart > u.Text.Length)
            {
                if (!alert.IsPlagiarism)
                {
                    Logger.Warn("ALERT UNIT NOT FOUND for #" + alert.AlertId + " (multy unit): Document text doesn't match alert text");
                    alert.Unit = null;
                    return false;
                }
                else
                {
					alert.Text = GetFullText().Substring(alert.GlobalStart, alert.GlobalEnd - alert.GlobalStart);
                }
            }
            else
            {
                alert.Text = u.Text.Substring(pos, alert.GlobalEnd - alert.GlobalStart);
            }
            alert.Unit = u;
            alert.MoveToReplacementStart(pos);
            return true;
        }

        public XTextDiff NewRevision()
        {
            lock (this)
            {
                // The copy is what gets stored and diffed, so later edits to the live list don't
                // alter this revision.
                var pl = Copy();
                var diff = GetXTextDiff(pl, CurrentCheckRevision);
                if (diff == null)
                {
                    // An unchanged text consumes no revision number; only the recheck flag is
                    // cleared.
                    RecheckNeeded = false;
                    return null;
                }

                CurrentCheckRevision++;
                diff.Rev = CurrentCheckRevision;
                _revisions[CurrentCheckRevision] = pl;
                revisionTextOperations[CurrentCheckRevision] = diff.TextOperations;
                // Pending edits are now covered by this revision's stored operations.
                CurrentTextOperations = null;

                currentUnitsSynced = pl;

                RecheckNeeded = false;
                return diff;
            }
        }

        private XTextDiff GetXTextDiff(IXUnitList pl, int currentCheckRevision)
        {
            XTextDiff diff;
            IXUnitList prev = null;
            var pos = 0;
            prev = GetPrevSentRevision(currentCheckRevision, out pos);
            if (prev != null)
            {
                diff = pl.Diff(prev);
            }
            else
            {
                // Without an earlier snapshot, the whole text is one replacement at offset 0 of
                // empty text, and End becomes the total length.
                diff = new XTextDiff(XUnitList.Factory) {Start = 0};
                foreach (var u in pl)
                {
                    diff.AddUnit(u);
                    diff.End += u.Text.Length;
                }
                diff.AddTextOperation(CapiTextOperation.CreateReplacing(0, "", diff.Text));
            }

            return diff;
        }

        public XTextDiff NewRevisionPlagiarism(int? relatedRevision = null)
        {
            lock (this)
            {
                var pos = 0;
                // Reuses the units of the nearest stored snapshot at or below the related
                // revision, or the current one; no diff or snapshot is stored, though a new number
                // is still taken.
                var prev = GetPrevSentRevision(relatedRevision ?? CurrentCheckRevision, out pos);
                var diff = new XTextDiff(LegacyXUnitList.Factory);
                if (prev != null)
                {
                    foreach (var u in prev)
                    {
                        diff.AddUnit(u);
                    }
                }
                CurrentCheckRevision++;
                diff.Rev = CurrentCheckRevision;
                // Records which snapshot was reused, or -1 when none was found.
                diff.RelatedRevision = pos;

                diff.IsPlagiarism = true;

                PlagiarismTextDiff = diff;
                
                return diff;
            }
        }

        public XTextDiff PlagiarismTextDiff { get; private set; }

        public void Invalidate()
        {
            // Operations from the last stored revision to the live list become the pending edits
            // that SyncFoundAlert applies, and the synced snapshot is refreshed.
            CurrentTextOperations = GetXTextDiff(this, CurrentCheckRevision)?.TextOperations;
            currentUnitsSynced = Copy();
        }

    }
}
