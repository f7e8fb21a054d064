/*
 * Tracks one stretch of a Word document covered by one or more alerts, and manages the underline
 * formatting drawn for them. The zone keeps its alerts sorted by priority and registers itself in
 * each alert's tag, so zones and tags point at each other; Merge and DetachFromAlerts keep both
 * sides in step. User underlines saved beforehand are put back by RestoreUserUnderlines. That
 * method acts only after MarkAlerts has set Marked, and it clears mark styles, including any that
 * crept into neighbouring text, before reapplying them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvera.Logging;
using NetOffice.WordApi;
using NetOffice.WordApi.Enums;

namespace Elvera.AddIn.Model
{
    [Serializable]
    class XAffectedZone
    {
        private static readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<XAffectedZone>();

        /// <summary>
        /// Kept in descending priority order by AddAlert.
        /// </summary>
        private readonly List<XAlert> alerts = new List<XAlert>(1);
        private readonly List<XUnderline> userUnderlines = new List<XUnderline>();
        /// <summary>
        /// Live Word range. ZoneStart and ZoneEnd are cached copies of its bounds and go stale
        /// under edits until UpdateBounds runs.
        /// </summary>
        private readonly Range range;

        public int ZoneStart { get; private set; }
        public int ZoneEnd { get; private set; }

        public void UpdateBounds()
        {
            ZoneStart = range.Start;
            ZoneEnd = range.End;
        }

        /// <summary>
        /// AddAlert does not read the range, so it can run before the range is assigned. The bounds
        /// are cached afterwards.
        /// </summary>
        public XAffectedZone(XAlert alert, Range range)
        {
            AddAlert(alert);
            this.range = range;

            UpdateBounds();
        }


        /// <summary>
        /// True for a real underline that is not one of the mark styles, meaning an underline worth
        /// saving and restoring.
        /// </summary>
        private bool NotMarkUnderline(WdUnderline underline, WdColor underlineColor) =>
            underline != WdUnderline.wdUnderlineNone && !XAlertTag.UnderlineStyleWasUsed(underline, underlineColor);

        /// <summary>
        /// Refreshes the bounds first, since edits may have moved the range. The test is inclusive,
        /// so a zone at 10-20 touching a range at 20-30 counts as intersecting, unlike in Merge.
        /// </summary>
        public bool IntersectsRange(int rangeStart, int rangeEnd)
        {
            UpdateBounds();

            return ZoneEnd >= rangeStart && ZoneStart <= rangeEnd;
        }

        /// <summary>
        /// Only unlinks the zone from each alert's tag; the zone's own alert list is left as is.
        /// </summary>
        public void DetachFromAlerts()
        {
            foreach (var alert in alerts)
            {
                var xAlertTag = XAlertTag.GetTag(alert.Context);
                xAlertTag.AffectedZones.Remove(this);
            }
        }
        
        
        /// <summary>
        /// Snapshot of one run of saved underline. It owns a duplicate range and disposes it once
        /// applied.
        /// </summary>
        private class XUnderline
        {
            private XUnderline(Range r, WdUnderline underline, WdColor underlineColor)
            {
                this.range = r;
                this.underline = underline;
                this.underlineColor = underlineColor;
            }

            public static XUnderline FromRangeDublicate(Range r, WdUnderline underline, WdColor underlineColor)
                => new XUnderline(r.Duplicate, underline, underlineColor);


            public void ApplyAndDispose()
            {
                // An empty range gets no formatting but is still disposed.
                if (range.Start < range.End)
                    XUtilities.SetUnderlineAndColor(range, underline, underlineColor);
                range.Dispose();
            }

            private readonly WdUnderline underline;

            private readonly WdColor underlineColor;

            private readonly Range range;
        }

        /// <summary>
        /// With one uniform underline over the zone, that underline is saved for the whole range if
        /// it is not a mark style. With mixed formatting, the range is walked one character at a
        /// time, and each run of equal underline and colour that qualifies is saved on its own.
        /// </summary>
        public void SaveUserUnderlines()
        {
            int start = range.Start;
            int end = range.End;
            if (start < end)
            {
                XUtilities.GetUnderlineAndColor(range, out var underline, out var underlineColor);

                if (XUtilities.IsMixedUnderlineFormat(underline, underlineColor))
                {
                    // Starting from none means the first character opens a new run without saving
                    // anything.
                    underline = WdUnderline.wdUnderlineNone;
                    underlineColor = WdColor.wdColorAutomatic;

                    var lastUnderline = underline;
                    var lastUnderlineColor = underlineColor;
                    using (var r = range.Duplicate)
                    {
                        int chainedZoneBegin = start;
                        for (int position = start; position < end; position++)
                        {
                            r.SetRange(position, position + 1);
                            XUtilities.GetUnderlineAndColor(r, out underline, out underlineColor);
                            
                            // Example: characters 0-2 are double-underlined and 3-5 are plain. At
                            // 0 the run changes from none and nothing is saved. At 3 the run 0-3
                            // is saved if double is not a mark style. The final plain run is
                            // skipped.
                            if (underline != lastUnderline || underlineColor != lastUnderlineColor)
                            {
                                if (position > 1 && NotMarkUnderline(lastUnderline, lastUnderlineColor))
                                {
                                    r.SetRange(chainedZoneBegin, position);
                                    userUnderlines.Add(XUnderline.FromRangeDublicate(r, lastUnderline, lastUnderlineColor));
                                }
                                chainedZoneBegin = position;
                                lastUnderline = underline;
                                lastUnderlineColor = underlineColor;
                            }
                        }

                        // The last run ends at the zone end and takes the last character's style,
                        // which the loop leaves in underline and underlineColor.
                        if (NotMarkUnderline(underline, underlineColor))
                        {
                            r.SetRange(chainedZoneBegin, end);
                            userUnderlines.Add(XUnderline.FromRangeDublicate(r, underline, underlineColor));
                        }
                    }
                }
                else if (NotMarkUnderline(underline, underlineColor))
                    userUnderlines.Add(XUnderline.FromRangeDublicate(range, underline, underlineColor));
            }
        }
        
        public bool Marked { get; private set; }

        /// <summary>
        /// Merges only on strict overlap, using the cached bounds of both zones. For example, 10-20
        /// with 15-25 becomes 10-25, while 10-20 with 20-30 is refused. The other zone's alerts
        /// move their tag registration to this zone, and its saved underlines are taken over.
        /// </summary>
        public bool Merge(XAffectedZone zone)
        {
            if (zone != null && zone.ZoneEnd > ZoneStart && zone.ZoneStart < ZoneEnd)
            {
                if (zone.ZoneStart < ZoneStart)
                {
                    ZoneStart = zone.ZoneStart;
                    range.Start = ZoneStart;
                }

                if (zone.ZoneEnd > ZoneEnd)
                {
                    ZoneEnd = zone.ZoneEnd;
                    range.End = ZoneEnd;
                }

                foreach (var alert in zone.alerts)
                { 
                    var xAlertTag = XAlertTag.GetTag(alert.Context);
                    xAlertTag.AffectedZones.Remove(zone);
                    AddAlert(alert);
                }

                userUnderlines.AddRange(zone.userUnderlines);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Registers this zone on the alert's tag, then inserts the alert before the first one of
        /// lower priority. The list stays descending, and equal priorities keep arrival order:
        /// [5,3] plus 4 gives [5,4,3], and another 3 goes last.
        /// </summary>
        private void AddAlert(XAlert alert)
        {
            var xAlertTag = XAlertTag.GetTag(alert.Context);
            xAlertTag.AffectedZones.Add(this);
            for (int i = 0; i < alerts.Count; i++)
            {
                if (alerts[i].AlertPriority.CompareTo(alert.AlertPriority) < 0)
                {
                    alerts.Insert(i, alert);
                    return;
                }
            }

            alerts.Add(alert);
        }

    
        /// <summary>
        /// Marked is set first, so a later restore still runs if marking fails. Ignored alerts and
        /// alerts without a tag are skipped. Underline levels are computed over the whole remaining
        /// set before any tag draws, and one tag's failure is logged without stopping the rest.
        /// </summary>
        public void MarkAlerts() 
        {
            Marked = true;
            
            var xAlertTags = new List<XAlertTag>();
            foreach (var alert in alerts)
            {
                var xAlertTag = XAlertTag.GetTag(alert.Context);
                if (!alert.IsIgnored && xAlertTag != null)
                {
                    xAlertTags.Add(xAlertTag);
                }
            }

            XAlertTag.CalculateUnderlineLevel(xAlertTags);

            foreach (var tag in xAlertTags)
            {
                try
                {
                    tag.Mark(range.Start, range.End);
                }
                catch (Exception ex)
                {
                    log.ErrorException("Error marking alert", ex);
                }
            }
        }

        /// <summary>
        /// Neighbour edges bound the cleanup so it stops short of an adjacent zone. With no
        /// neighbour, the limits are the story start (-1) and the story length.
        /// </summary>
        private void CleanCreepedFormatting(XAffectedZone left, XAffectedZone right)
        {
            int leftStart = -1;
            int rightStop = range.StoryLength;
            if (left != null)
                leftStart = left.range.End;
            if (right != null)
                rightStop = right.range.Start;

            CleanCreepedFormatting(leftStart, rightStop);
        }
        
        /// <summary>
        /// Walks outward one character at a time from each edge, removing underline while it
        /// matches a mark style, and stops at the first character that does not. Example: zone
        /// 10-20 with a left neighbour ending at 7 checks 9 and 8, and with a right neighbour
        /// starting at 25 it checks 20 to 24.
        /// </summary>
        private void CleanCreepedFormatting(int left, int right)
        {
            XUtilities.CleanCreepedUnderline(range);

            WdUnderline underline;
            WdColor underlineColor;
            int position = range.Start - 1;

            using (var r = range.Duplicate)
            {
                for (; position > left; position--)
                {
                    r.SetRange(position, position + 1);

                    XUtilities.GetUnderlineAndColor(r, out underline, out underlineColor);
                    if (!XAlertTag.UnderlineStyleWasUsed(underline, underlineColor))
                        break;

                    // clean out underline
                    XUtilities.SetUnderlineAndColor(r, WdUnderline.wdUnderlineNone);
                }
            }
            
            position = range.End;

            using (var r = range.Duplicate)
            {
                for (; position < right; position++)
                {
                    r.SetRange(position, position + 1);

                    XUtilities.GetUnderlineAndColor(r, out underline, out underlineColor);
                    if (!XAlertTag.UnderlineStyleWasUsed(underline, underlineColor))
                        break;

                    XUtilities.SetUnderlineAndColor(r, WdUnderline.wdUnderlineNone);
                }
            }
        }

        /// <summary>
        /// Returns true without changes when nothing is marked. Otherwise it clears all underline
        /// in the zone, removes mark styles that spread past its edges, then reapplies and disposes
        /// each saved underline. Errors are logged and make the result false, but later steps still
        /// run. Afterwards saved underlines are cleared and Marked is reset, so a second call does
        /// nothing.
        /// </summary>
        public bool RestoreUserUnderlines(XAffectedZone left, XAffectedZone right, bool preserveSelection)
        {
            if (!Marked)
                return true;

            var success = true;

            try
            {
                if (!preserveSelection)
                    range.Calculate();
                XUtilities.SetUnderlineAndColor(range, WdUnderline.wdUnderlineNone);
                CleanCreepedFormatting(left, right);
            }
            catch (Exception ex)
            {
                success = false;
                log.Error(ex);
            }

            if (userUnderlines != null)
            {
                foreach (var r in userUnderlines)
                {
                    try
                    {
                        r.ApplyAndDispose();
                    }
                    catch (Exception ex)
                    {
                        success = false;
                        log.Error(ex);
                    }
                }

                userUnderlines.Clear();
            }

            Marked = false;
            return success;
        }

        /// <summary>
        /// Returns true once no alerts remain, so callers can tell the zone is empty. The alert's
        /// tag still lists this zone.
        /// </summary>
        public bool DeleteAlert(XAlert m)
        {
            alerts.Remove(m);

            return alerts.Count <= 0;
        }

        /// <summary>
        /// Uses the cached bounds, which may lag behind the live range text.
        /// </summary>
        public override string ToString()
        {
            return $"{ZoneStart}-{ZoneEnd}:{range.Text}";
        }
    }
}
