/*
 * Marks alerts in a Word document by formatting per-paragraph zones of each alert's highlight
 * range, and puts the user's own underlines back when marks are removed. Zones are kept ordered by
 * position in affectedZones, and overlapping zones are merged when inserted. Marking is
 * incremental: DoNextUnderlineTask marks one pending zone per call, preferring visible ones, and
 * anything touching the non-empty selection is postponed. Nothing is marked before
 * StartMarkAlerts; StopMarkAlerts undoes the formatting and resets the state so that a later start
 * rebuilds it.
 */
using System;
using NetOffice.WordApi;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Elvera.Logging;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;

namespace Elvera.AddIn.Model
{
    /// <summary>This class is responsible for marking text with different formatting
    /// in order to highlight mistakes etc.</summary>
    internal class XUnderlinesMarker : IXUnderlinesMarker, IDisposable
    {
        private static readonly ILoggerEx Log = Elvera.Logging.Logging.GetLogger<XUnderlinesMarker>();
        
        /// <summary>
        /// Shared with the owner. It is iterated and searched under lock(alerts), and its changes
        /// drive marking through Alerts_CollectionChanged.
        /// </summary>
        private readonly ObservableCollection<IAlert> alerts;
        private readonly Document doc;

        /// <summary>
        /// False until StartMarkAlerts and again after StopMarkAlerts. While false, collection
        /// changes, marking, highlighting and underline tasks are ignored.
        /// </summary>
        private bool isActive;

        /// <summary>
        /// Zones of all processed alerts, kept ordered by position by InsertZone.
        /// </summary>
        private readonly LinkedList<XAffectedZone> affectedZones = new LinkedList<XAffectedZone>();
        private readonly LinkedList<XAffectedZone> zonesToMark = new LinkedList<XAffectedZone>();
        /// <summary>
        /// Alerts whose highlight range touched the selection when MarkAlert ran.
        /// DoNextUnderlineTask retries one per call.
        /// </summary>
        private readonly Queue<XAlert> alertsToMark = new Queue<XAlert>();

        /// <summary>
        /// Set when restoring underlines or removing a highlight fails. The next StopMarkAlerts
        /// then wipes leftover formatting in every paragraph.
        /// </summary>
        private bool restoreUnderlineProblemDetected = false;
        private bool restoreHighlightProblemDetected = false;

        private Range selectedRange;
        /// <summary>
        /// highlightedAlertTag is the highlight the caller asked for. highlightedVisibleAlertTag is
        /// the one actually applied, and it stays null while the requested alert overlaps the
        /// selection.
        /// </summary>
        private XAlertTag highlightedAlertTag;
        private XAlertTag highlightedVisibleAlertTag;

        public XUnderlinesMarker(ObservableCollection<IAlert> alerts, Document doc)
        {
            this.alerts = alerts;
            this.alerts.CollectionChanged += Alerts_CollectionChanged;
            this.doc = doc;
        }

        private void Alerts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!isActive) return;

            // A newly added alert that is the requested highlight gets its highlight applied once
            // it is marked.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (IAlert m in e.NewItems)
                {
                    MarkAlert(m);

                    var alertTag = XAlertTag.GetTag(m.Context);
                    if (ReferenceEquals(alertTag, highlightedAlertTag))
                    {
                        HighlightAlert(alertTag);
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var m in e.OldItems.Cast<XAlert>())
                {
                    // Restoring first puts back the user's underlines and re-marks zones that are
                    // still shared with other alerts.
                    RestoreUserFormattingForAlert(m);

                    // check if alert was visibly highlighted 
                    if (ReferenceEquals(XAlertTag.GetTag(m.Context), highlightedVisibleAlertTag))
                    {
                        RemoveVisibleHighlight();
                    }
                }
            }
            else // rehighlight all
            {
                // Reset, Replace and Move are all handled by a full stop and restart, which
                // restores all formatting and rebuilds every zone.
                Log.Debug("Rehighlight all mistakes");
                StopMarkAlerts();
                StartMarkAlerts();
            }
        }

        public void SetMultirangeAlerts(IEnumerable<IMultirangeAlert> multirangeAlerts)
        {
            throw new NotSupportedException();
        }

        public void MarkAlert(IAlert m, bool enqueueOnly = false)
        {
            try
            {
                if (!isActive) return;

                var tag = XAlertTag.GetTag(m.Context);
                // An alert touching a non-empty selection is not split now. It is queued whole and
                // retried by DoNextUnderlineTask.
                if (IntersectsWithSelection(tag.HighlightRange))
                {
                    alertsToMark.Enqueue((XAlert) m);
                    return;
                }

                lock (alerts)
                {                    
                    var alertIndex = alerts.IndexOf(m);
                    // A non-null AffectedZones marks the alert as already processed, so a second
                    // call for the same alert does nothing. Ignored alerts and alerts no longer in
                    // the collection are skipped too.
                    if (alertIndex < 0 || m.IsIgnored || tag.AffectedZones != null)
                        return;

                    var start = tag.HighlightRange.Start;
                    var end = tag.HighlightRange.End;

                    var newZones = new List<XAffectedZone>();
                    tag.AffectedZones = new List<XAffectedZone>();

                    // The highlight range is cut into one zone per paragraph, each clipped to the
                    // range. For example, range 10..50 over paragraphs 0..30 and 30..80 gives
                    // zones 10..30 and 30..50.
                    using (var paragraphs = tag.HighlightRange.Paragraphs)
                    {
                        foreach (var paragraph in paragraphs)
                        {
                            using (paragraph)
                            using (var paragraphRange = paragraph.Range)
                            {
                                var zoneRange = paragraphRange.Duplicate;
                                if (zoneRange.Start < start) zoneRange.Start = start;
                                if (zoneRange.End > end) zoneRange.End = end;

                                var newZone = new XAffectedZone((XAlert) m, zoneRange);
                                newZones.Add(newZone);
                            }
                        }
                    }

                    // find existing alert to start marking from
                    var nodeToStart = (LinkedListNode<XAffectedZone>) null;
                    // The anchor is the first zone of the nearest preceding alert that has zones,
                    // else of the nearest following one, else the head of affectedZones. An alert
                    // whose first zone is not found in the list is passed over. A null anchor
                    // means the list is empty.
                    for (var prevAlertIndex = alertIndex - 1; prevAlertIndex >= 0 && nodeToStart == null; prevAlertIndex--)
                    {
                        var prevAlert = alerts[prevAlertIndex];
                        var tagPrev = XAlertTag.GetTag(prevAlert.Context);
                        if (tagPrev != null && tagPrev.AffectedZones != null && tagPrev.AffectedZones.Count > 0)
                        {
                            nodeToStart = affectedZones.Find(tagPrev.AffectedZones[0]);
                        }
                    }

                    for (var nextAlertIndex = alertIndex + 1; nextAlertIndex < alerts.Count && nodeToStart == null; nextAlertIndex++)
                    {
                        var nextAlert = alerts[nextAlertIndex];
                        var nextTag = XAlertTag.GetTag(nextAlert.Context);
                        if (nextTag != null && nextTag.AffectedZones != null && nextTag.AffectedZones.Count > 0)
                        {
                            nodeToStart = affectedZones.Find(nextTag.AffectedZones[0]);
                        }
                    }

                    if (nodeToStart == null)
                    {
                        nodeToStart = affectedZones.First;
                    }

                    // Only the alert's first zone is marked at once, and none when enqueueOnly is
                    // set. The rest wait in zonesToMark for DoNextUnderlineTask.
                    var markZone = true;
                    foreach (var zone in newZones)
                    {
                        InsertZone(zone, ref nodeToStart);
                        if (markZone && !enqueueOnly)
                            MarkZone(zone);
                        else
                            EnqueueToMark(zone);
                        markZone = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Inserts newZone next to nodeToStart and merges it with the neighbours it overlaps. It
        /// then moves nodeToStart to the inserted node, so the alert's next zone, which lies
        /// further on, starts its search from there.
        /// </summary>
        private void InsertZone(
            XAffectedZone newZone,
            ref LinkedListNode<XAffectedZone> nodeToStart)
        {
            if (nodeToStart == null)
            {
                affectedZones.AddLast(newZone);
                nodeToStart = affectedZones.Last;
                return;
            }

            var zonesToRemove = new List<XAffectedZone>();
            var previousNodeIfNotIntersect = (LinkedListNode<XAffectedZone>) null;


            // go left to union cross-intersecting zones
            var node = nodeToStart;
            // Bounds are refreshed with UpdateBounds before each comparison, since document edits
            // can move a zone's range.
            node.Value.UpdateBounds();
            // The leftward walk continues while a zone ends after the new zone starts. The first
            // zone ending at or before that point becomes the node to insert after.
            while (node != null && node.Value.ZoneEnd > newZone.ZoneStart)
            {
                if (newZone.Merge(node.Value))
                    zonesToRemove.Add(node.Value);

                node = node.Previous;
                if (node != null) node.Value.UpdateBounds();
            }

            if (node != null)
                previousNodeIfNotIntersect = node;

            // go right to union cross-intersecting zones
            node = nodeToStart.Next;
            if (node != null) node.Value.UpdateBounds();
            // The rightward walk covers zones starting before the new zone ends. Zones that Merge
            // accepts are removed, and others lying wholly to the left become the insertion point.
            // Example: with [0,5], [8,12], [20,25], anchor [8,12] and new [10,22], both [8,12] and
            // [20,25] are merge candidates, and the new zone goes after [0,5].
            while (node != null && node.Value.ZoneStart < newZone.ZoneEnd)
            {
                if (newZone.Merge(node.Value))
                {
                    zonesToRemove.Add(node.Value);
                }
                else if (node.Value.ZoneEnd <= newZone.ZoneStart)
                {
                    previousNodeIfNotIntersect = node;
                }

                node = node.Next;
                if (node != null) node.Value.UpdateBounds();
            }

            nodeToStart = previousNodeIfNotIntersect != null
                ? affectedZones.AddAfter(previousNodeIfNotIntersect, newZone)
                : affectedZones.AddFirst(newZone);

            // delete united zones
            foreach (var zone in zonesToRemove)
            {
                // Merged zones are detached from their alerts and dropped from both lists. Removal
                // comes after insertion, so the walks above see an unchanged list.
                zone.DetachFromAlerts();

                affectedZones.Remove(zone);
                zonesToMark.Remove(zone);
            }
        }

        // postponed marking
        private void EnqueueToMark(XAffectedZone zone)
        {
            if (!zonesToMark.Contains(zone))
                zonesToMark.AddLast(zone);
        }

        private void MarkZone(XAffectedZone z)
        {
            if (IntersectsWithSelection(z))
            {
                EnqueueToMark(z);
                return;
            }

            // User underlines are saved before marking, so RestoreUserUnderlines can put them back
            // later.
            z.SaveUserUnderlines();
            z.MarkAlerts();
        }

        public void StopMarkAlerts()
        {
            using (Log.DebugTraceMethod())
            {
                isActive = false;
                RemoveHighlight();

                try
                {
                    // restore user formatting
                    XAffectedZone nextZone = null;
                    // Each zone restores with a null previous zone and the following zone as its
                    // neighbour. A false return only sets the flag and the loop goes on; an
                    // exception ends the loop and also sets it.
                    for (var node = affectedZones.First; node != null; node = node.Next)
                    {
                        if (node.Next != null) nextZone = node.Next.Value;
                        if (!node.Value.RestoreUserUnderlines(null, nextZone, PreserveSelection))
                            restoreUnderlineProblemDetected = true;
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorException("Error restoring user underlines during stop", ex);
                    restoreUnderlineProblemDetected = true;
                }

                // cleaning hideous leftover formatting
                WipeLeftowerFormatting();

                // remove formatting for alerts
                lock (alerts)
                {
                    // deactivate alerts
                    foreach (var m in alerts)
                    {
                        // Clearing AffectedZones lets a later MarkAlert process each alert again.
                        var tag = XAlertTag.GetTag(((XAlert) m).Context);
                        if (tag != null) tag.AffectedZones = null;
                    }
                }

                // clear zones
                affectedZones.Clear();
                zonesToMark.Clear();
                alertsToMark.Clear();
            }
        }

        private void WipeLeftowerFormatting()
        {
            // The paragraph-wide cleanup runs only after a restore or highlight removal failed,
            // and it resets both flags when done. An error in one paragraph is logged and the loop
            // goes on.
            if (doc == null || (!restoreUnderlineProblemDetected && !restoreHighlightProblemDetected)) return;

            using (var paragraphs = doc.Paragraphs)
            {
                if (paragraphs != null)
                {
                    foreach (var paragraph in paragraphs)
                    {
                        using (var paragraphRange = paragraph.Range)
                        {
                            if (restoreUnderlineProblemDetected)
                            {
                                try
                                {
                                    XUtilities.CleanCreepedUnderline(paragraphRange);
                                }
                                catch (Exception ex)
                                {
                                    Log.ErrorException("Error clearing underlines", ex);
                                }
                            }

                            if (restoreHighlightProblemDetected)
                            {
                                try
                                {
                                    XUtilities.CleanCreepedHighlight(paragraphRange);
                                }
                                catch (Exception ex)
                                {
                                    Log.ErrorException("Error clearing highlight", ex);
                                }
                            }
                        }
                    }
                }
            }

            restoreUnderlineProblemDetected = restoreHighlightProblemDetected = false;
        }

        public void RestoreUserFormattingForAlert(IAlert m)
        {
            var tag = XAlertTag.GetTag(m.Context);

            if (tag == null || tag.AffectedZones == null) return;

            // Iterates a copy of the list, so changes made to it during the loop cannot break the
            // enumeration.
            foreach (var zone in tag.AffectedZones.ToArray())
            {
                var isMarked = zone.Marked;
                RestoreUserUnderlines(zone);
                // A true result from DeleteAlert drops the zone from both lists. Otherwise a zone
                // that was marked is marked again for the alerts it still holds.
                var zoneIsDetached = zone.DeleteAlert((XAlert)m);
                if (zoneIsDetached)
                {
                    affectedZones.Remove(zone);
                    zonesToMark.Remove(zone);
                }
                else if (isMarked)
                {
                    zone.MarkAlerts(); // re-mark removed alert
                }
            }

            // Nulling AffectedZones lets the alert be marked afresh if it is added again.
            tag.AffectedZones = null;
        }

        /// <summary>
        /// Only marked zones are restored. The neighbouring zones from affectedZones are passed
        /// along, or null when absent or when z is not in the list.
        /// </summary>
        private void RestoreUserUnderlines(XAffectedZone z)
        {
            if (z.Marked)
            {
                XAffectedZone prevZone = null;
                XAffectedZone nextZone = null;
                var zoneNode = affectedZones.Find(z);
                if (zoneNode != null)
                {
                    if (zoneNode.Previous != null) prevZone = zoneNode.Previous.Value;
                    if (zoneNode.Next != null) nextZone = zoneNode.Next.Value;
                }

                if (!z.RestoreUserUnderlines(prevZone, nextZone, PreserveSelection))
                    restoreUnderlineProblemDetected = true;
            }
        }

        public void StartMarkAlerts()
        {
            isActive = true;
            alertsToMark.Clear();

            lock (alerts)
            {
                foreach (var alert in alerts)
                {
                    // With enqueueOnly, every zone goes to zonesToMark first, and the loop below
                    // marks them all at once.
                    MarkAlert(alert, true);
                }
            }

            // A copy is iterated because MarkZone puts zones touching the selection back into
            // zonesToMark.
            foreach (var z in zonesToMark.ToArray())
            {
                zonesToMark.Remove(z);
                MarkZone(z);
            }
        }

        public void DoNextUnderlineTask(int visibleRangeStart, int visibleRangeEnd)
        {
            if (!isActive)
                return;

            // search for zone that is closer to visible part of the document
            // or mark first availible zone
            var selectedZoneNode = (LinkedListNode<XAffectedZone>) null;
            // Of the pending zones that IntersectsRange places in the visible range, the one with
            // the lowest ZoneStart is marked. For example, visible zones starting at 300 and 120
            // give 120. With none visible, the oldest pending zone is taken.
            var node = zonesToMark.First;
            while (node != null)
            {
                if (node.Value.IntersectsRange(visibleRangeStart, visibleRangeEnd))
                {
                    // found visible zone
                    if (selectedZoneNode == null || node.Value.ZoneStart < selectedZoneNode.Value.ZoneStart)
                        selectedZoneNode = node;
                }

                node = node.Next;
            }

            if (selectedZoneNode == null)
                selectedZoneNode = zonesToMark.First;

            if (selectedZoneNode != null)
            {
                zonesToMark.Remove(selectedZoneNode);
                MarkZone(selectedZoneNode.Value);
            }

            // mark alert that was during selection time
            if (alertsToMark.Count > 0)
            {
                // At most one postponed alert is retried per call. If it still touches the
                // selection, MarkAlert queues it again.
                MarkAlert(alertsToMark.Dequeue());
            }
        }

        public void RestoreFormattingInSelection()
        {
            try
            {
                if (selectedRange == null)
                    return;

                if (highlightedVisibleAlertTag != null && IntersectsWithSelection(highlightedVisibleAlertTag.HighlightRange))
                {
                    RemoveHighlight();
                }

                // Marked zones inside the selection get the user's underlines back and are queued.
                // They are marked again only by a later task, once MarkZone finds them clear of
                // the selection.
                var node = affectedZones.First;
                while (node != null)
                {
                    var affectedZone = node.Value;
                    node = node.Next;
                    if (!IntersectsWithSelection(affectedZone) || !affectedZone.Marked)
                        continue;

                    RestoreUserUnderlines(affectedZone);
                    EnqueueToMark(affectedZone);
                }
            }
            catch (Exception ex)
            {
                Log.ErrorException("Error on restoring formatting in selection", ex);
            }
        }

        private bool IntersectsWithSelection(Range r)
        {
            // Emptiness is checked again here because a Word Range stays live and can collapse
            // after it was assigned.
            if (r == null || selectedRange == null || (selectedRange.Start == selectedRange.End))
                return false;

            return XUtilities.Intersects(r, selectedRange);
        }

        private bool IntersectsWithSelection(XAffectedZone zone)
        {
            if (selectedRange == null || (selectedRange.Start == selectedRange.End))
                return false;

            return zone.IntersectsRange(selectedRange.Start, selectedRange.End);
        }

        /// <summary>
        /// True for a non-empty selection. The value is passed to the restore and highlight calls
        /// on zones and tags.
        /// </summary>
        public bool PreserveSelection => selectedRange != null && selectedRange.Start < selectedRange.End;

        public Range SelectedRange
        {
            get { return selectedRange; }
            set
            {
                selectedRange = value;
                // normalize selection if it is empty
                if (selectedRange != null &&
                    selectedRange.Start == selectedRange.End)
                {
                    selectedRange = null;
                }
            }
        }

        public void HighlightAlert(AlertSelection selection)
        {
            // A null selection, or a selection without an alert, clears the highlight.
            if (selection?.Alert == null)
            {
                RemoveHighlight();
                return;
            }

            HighlightAlert(XAlertTag.GetTag(selection.Alert.Context));
        }

        private void HighlightAlert(XAlertTag t)
        {
            if (!isActive) return;

            // Switching to another tag removes the old highlight, and the new one is applied only
            // when it does not touch the selection. The request is recorded either way, so a later
            // Add of that alert can apply it.
            if (t != highlightedVisibleAlertTag)
            {
                RemoveHighlight();
                if (t != null && !IntersectsWithSelection(t.HighlightRange))
                {
                    highlightedVisibleAlertTag = t;
                    t.Highlight(PreserveSelection);
                }
            }

            highlightedAlertTag = t;
        }

        public void RemoveHighlight()
        {
            highlightedAlertTag = null;
            RemoveVisibleHighlight();
        }

        private void RemoveVisibleHighlight()
        {
            if (highlightedVisibleAlertTag != null)
            {
                try
                {
                    highlightedVisibleAlertTag.RemoveHighlight(PreserveSelection);
                }
                catch (Exception ex)
                {
                    // A failed removal flags the leftover cleanup, and the tag is forgotten
                    // regardless.
                    restoreHighlightProblemDetected = true;
                    Log.ErrorException("Error during remove highlight", ex);
                }

                highlightedVisibleAlertTag = null;
            }
        }

        public void ClearUndoHistory()
        {
            try
            {
                doc.UndoClear();
            }
            catch (Exception ex)
            {
                Log.DebugException("Couldn't clear undo history", ex);
            }
        }

        public void Dispose()
        {
            try
            {
                StopMarkAlerts();
            }
            catch(Exception ex)
            {
                Log.Error(ex);
            }
        }
    }
}
