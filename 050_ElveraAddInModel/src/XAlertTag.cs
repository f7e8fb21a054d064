/*
 * Attaches to each alert range a tag that holds its Word range and draws the alert on it. Mark
 * underlines a clipped copy in the color picked by the tag's underline level, which the static
 * CalculateUnderlineLevel assigns from overlaps with earlier tags; Highlight saves existing
 * background colors run by run before painting, and RemoveHighlight clears that background and
 * restores the saved runs. ReplaceTextViaSelection rewrites only the differing middle of an
 * alert's text, then repositions the context and highlight ranges.
 */
using Elvera.Batteries;
using Elvera.Logging;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using NetOffice.WordApi;
using NetOffice.WordApi.Enums;
using NetOffice.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LanguageExt;

namespace Elvera.AddIn.Model
{
    [Serializable]
    internal class XAlertTag : IDisposable
    {
        private static readonly ILoggerEx Logger = Logging.Logging.GetLogger<XAlertTag>();
        /// <summary>
        /// Shared by all tags; entries are only added, in Mark, and read by UnderlineStyleWasUsed.
        /// </summary>
        private static readonly System.Collections.Generic.HashSet<AlertHighlightStyle> usedUnderlineStyles = new System.Collections.Generic.HashSet<AlertHighlightStyle>();

        /// <summary>
        /// CreateTagForAlertRange, the only caller of the private constructor, passes the same
        /// Range to both fields, so moving or disposing one affects the other.
        /// </summary>
        public readonly Range HighlightRange;
        public readonly Range ReplacementRange;

        /// <summary>
        /// Null while no highlight is saved; Highlight fills it once and RemoveHighlight restores
        /// from it and resets it to null.
        /// </summary>
        private List<XShading> _shadings;
        private AlertHighlightStyle alertHighlightStyle;
        /// <summary>
        /// Index into the style's UnderlineColors, kept within its bounds by
        /// CalculateUnderlineLevel.
        /// </summary>
        private int underlineLevel;

        private XAlertTag(Range replacementRange, Range highlightRange, AlertHighlightStyle alertHighlightStyle)
        {
            this.ReplacementRange = replacementRange;
            this.HighlightRange = highlightRange;
            this.alertHighlightStyle = alertHighlightStyle;
        }

        public static void CreateTagForAlertRange(IMultirangeAlert m, IAlertRange ar, Range range)
        {
            // The style depends on whether the parent alert is non-critical; the tag is stored on
            // the alert range, where GetTag later finds it.
            var tag = new XAlertTag(range, range, AlertHighlightStyle.GetStyleForXAlert(m.ParentAlert as XAlert));
            ar.Tag = tag;
        }

        public static XAlertTag GetTag(IAlertRange m)
        {
            // Returns null for a null range or a tag of another type, unlike GetRange, which casts
            // directly.
            return m?.Tag as XAlertTag;
        }

        public static Option<XAlertTag> TryGetTag(IAlertRange alertRange)
        {
            return Prelude.Optional(alertRange?.Tag as XAlertTag);
        }

        /// <summary>
        /// Works on a duplicate so the tag's own range keeps its bounds; e.g. a range 10 to 30 with
        /// zone 20 to 40 underlines only 20 to 30.
        /// </summary>
        public void Mark(int zoneStart, int zoneEnd)
        {
            using (Range thisAlert = this.HighlightRange.Duplicate)
            {
                if (thisAlert.Start < zoneStart)
                {
                    thisAlert.Start = zoneStart;
                }

                if (thisAlert.End > zoneEnd)
                {
                    thisAlert.End = zoneEnd;
                }

                usedUnderlineStyles.Add(alertHighlightStyle);

                XUtilities.SetUnderlineAndColor(thisAlert, alertHighlightStyle.UnderlineStyle, alertHighlightStyle.UnderlineColors[underlineLevel]);
            }
        }

        /// <summary>
        /// True when any style that Mark has applied uses this underline type and lists this color
        /// at any level.
        /// </summary>
        public static bool UnderlineStyleWasUsed(WdUnderline underlineStyle, WdColor underlineColor)
        {
            return usedUnderlineStyles.Any(style => style.UnderlineStyle == underlineStyle && style.UnderlineColors.Contains(underlineColor));
        }

        public bool Highlighted { get; private set; }

        /// <summary>
        /// Skips empty or inverted ranges, leaving Highlighted unchanged. Saving happens before
        /// painting and only while no saved state exists, so a second Highlight does not capture
        /// the alert color as the original.
        /// </summary>
        public void Highlight(bool preserveSelection)
        {
            if (!preserveSelection)
            {
                HighlightRange.Calculate();
            }

            if (HighlightRange.Start < HighlightRange.End)
            {
                SaveHighlightFormatting(HighlightRange);
                XUtilities.SetBackgroundColor(HighlightRange, alertHighlightStyle.HighlightBackgroundColor);
                Highlighted = true;

                if (!preserveSelection)
                {
                    HighlightRange.Calculate();
                }
            }
        }
        /// <summary>
        /// Holds its own duplicate range and the color to put back; ApplyAndDispose can run only
        /// once, as it disposes that range.
        /// </summary>
        private class XShading
        {
            private WdColor _shadingColor;
            private Range _range;

            private XShading(Range r, WdColor shadingColor)
            {
                _range = r;
                _shadingColor = shadingColor;
            }

            public static XShading FromRangeDuplicate(Range r, WdColor shadingColor)
            {
                var duplicatedRange = r.Duplicate;
                return new XShading(duplicatedRange, shadingColor);
            }

            public void ApplyAndDispose()
            {
                XUtilities.SetBackgroundColor(_range, _shadingColor);
                _range.Dispose();
            }
        }

        /// <summary>
        /// Walks the range one character at a time and groups neighbors with equal background into
        /// runs. E.g. colors A,A,B,B,B over 0 to 5: i=0 differs from the starting sentinel and just
        /// sets A; i=2 closes run 0 to 2 as A and starts a block at 2; after the loop 2 to 5 is
        /// saved as B.
        /// </summary>
        private void SaveHighlightFormatting(Range targetRange)
        {
            if (_shadings == null)
            {
                _shadings = new List<XShading>();

                WdColor currentShadingColor = (WdColor)(-16777216); // this is black color code. no shading found initially =(
                WdColor currentBgColor = XUtilities.GetBackgroundColor(targetRange);

                using (var thisRange = targetRange.Duplicate)
                {
                    int currentBlockStart = targetRange.Start;
                    int currentBlockEnd = targetRange.End;
                    if (currentBlockStart >= currentBlockEnd)
                    {
                        // Leaves an empty but non-null list, so later calls save nothing until
                        // RemoveHighlight resets it.
                        return; // Empty Range
                    }

                    int blockStart = currentBlockStart;
                    for (int i = currentBlockStart; i < currentBlockEnd; ++i)
                    {
                        thisRange.SetRange(i, i + 1);
                        currentBgColor = XUtilities.GetBackgroundColor(thisRange);

                        if (currentBgColor == currentShadingColor)
                        {
                            continue;
                        }
                        if (i > currentBlockStart)
                        {
                            thisRange.SetRange(blockStart, i);
                            // Runs whose color is negative, such as the starting sentinel, are not
                            // saved; the final run below is saved whatever its color.
                            if ((int)currentShadingColor >= 0)
                            {
                                _shadings.Add(XShading.FromRangeDuplicate(thisRange, currentShadingColor));
                            }
                            blockStart = i;
                        }
                        currentShadingColor = currentBgColor;
                    }

                    thisRange.SetRange(blockStart, currentBlockEnd);
                    _shadings.Add(XShading.FromRangeDuplicate(thisRange, currentShadingColor));
                }
            }
        }

        /// <summary>
        /// Without a saved state this only clears Highlighted, so a second call after a removal
        /// changes nothing in the document.
        /// </summary>
        public void RemoveHighlight(bool preserveSelection)
        {
            Highlighted = false;
            if (this._shadings != null)
            {
                if (!preserveSelection)
                {
                    HighlightRange.Calculate();
                }

                using (var thisRange = HighlightRange.Duplicate)
                {
                    int blockStart = thisRange.Start;
                    int blockEnd = thisRange.End;

                    // Extends the block left, then right, over adjacent characters carrying this
                    // style's highlight color, so touching highlights of the same style are
                    // cleared together; the left scan stops at position 0, the right at the story
                    // length or the first error.
                    for (int i = blockStart; i > 0; --i)
                    {
                        thisRange.SetRange(i - 1, i);
                        if (XUtilities.GetBackgroundColor(thisRange) != alertHighlightStyle.HighlightBackgroundColor)
                        {
                            break;
                        }
                        blockStart = i - 1;
                    }
                    var storyLength = thisRange.StoryLength;
                    while (blockEnd < storyLength)
                    {
                        try
                        {
                            thisRange.SetRange(blockEnd, blockEnd + 1);
                            if (XUtilities.GetBackgroundColor(thisRange) == alertHighlightStyle.HighlightBackgroundColor)
                            {
                                blockEnd++;
                                continue;
                            }
                            break;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex);
                            break;
                        }
                    }

                    // The whole block is set to these two background values in this order before
                    // the saved runs are put back on top.
                    thisRange.SetRange(blockStart, blockEnd);
                    XUtilities.SetBackgroundColor(thisRange, (WdColor)16777215);
                    XUtilities.SetBackgroundColor(thisRange, (WdColor)(-16777216));
                }

                // Each saved run disposes its range after applying, so the list is cleared and
                // dropped right after.
                foreach (var item in _shadings)
                {
                    item.ApplyAndDispose();
                }

                if (!preserveSelection)
                {
                    HighlightRange.Calculate();
                }

                _shadings.Clear();
                _shadings = null;
            }
        }

        public string Text
        {
            get { return ReplacementRange.Text; }
        }

        /// <summary>
        /// This and GetReplacementRange cast the alert to IMultirangeAlert, which throws for other
        /// alert types, and read the tag of its Context range.
        /// </summary>
        public static Range GetHighlightRange(IAlert m)
        {
            var tag = GetTag(((IMultirangeAlert)m).Context);
            return tag?.HighlightRange;
        }

        public static Range GetReplacementRange(IAlert m)
        {
            var tag = GetTag(((IMultirangeAlert)m).Context);
            return tag?.ReplacementRange;
        }

        /// <summary>
        /// Casts the tag directly, so a tag of another type throws InvalidCastException, while a
        /// missing tag gives null.
        /// </summary>
        public static Range GetRange(IAlertRange m)
        {
            var tag = (XAlertTag)m.Tag;
            return tag?.ReplacementRange;
        }

        /// <summary>
        /// Returns null when there is no tag or reading the text fails, so callers get no
        /// exception.
        /// </summary>
        public static string GetReplacementRangeTextSafe(IAlert m)
        {
            var tag = GetTag(((IMultirangeAlert)m).Context);
            if (tag != null)
            {
                try
                {
                    return tag.ReplacementRange.Text;
                }
                catch
                {
                    // Errors must not be thrown
                }
            }
            return null;
        }

        /// <summary>
        /// This function is needed because in some circumstances objects lose their linking with ranges (like embedded
        /// objects or something) and require reevaluation of location...
        /// </summary>
        public static bool ReplaceTextViaSelection(IMultirangeAlert alert, string newText, Selection selection)
        {
            if (selection == null)
                return false;

            try
            {
                // Selects each range to replace and types the new text over it; empty text deletes
                // the selection with a backspace.
                return ReplaceTextInternal(
                    alert,
                    newText,
                    (r, text) =>
                    {
                        r.Select();
                        if (String.IsNullOrEmpty(text))
                        {
                            selection.TypeBackspace();
                        }
                        else
                        {
                            selection.TypeText(text);
                        }
                    }
                );
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                // Whether or not the replacement worked, the selection is collapsed to the start
                // of the first highlight's range, or to 0 when there is none.
                var tag = GetTag(alert.Highlights.FirstOrDefault())?.HighlightRange;
                
                var startPos = tag != null ? tag.Start : 0;
                selection.SetRange(startPos, startPos);
            }

            return false;
        }

        /// <summary>
        /// Replaces the context range's text with newText, touching only the part that differs,
        /// then re-seats the ranges by position. Returns false on any error, when the hyperlink
        /// offset cannot be found within 255 steps, or when the range lies partly outside its
        /// hyperlink.
        /// </summary>
        private static bool ReplaceTextInternal(IMultirangeAlert alert, string newText, Action<Range, string> replaceFunc)
        {
            try
            {
                var seqOfHighlites = alert.Highlights.ToSeq();
                var replacementRange = GetTag(alert.Context).ReplacementRange;
                var origReplacementText = replacementRange.Text;
                // Each highlight keeps its start and changes length by the same amount as the
                // whole text; e.g. replacing "colour" (6) with "color" (5) gives 1, so a
                // 6-character highlight becomes 5 long.
                var deltLength = origReplacementText.Length - newText.Length;
                var seqOfHighlightRangeInfo = seqOfHighlites.Select(highlight =>
                {
                    var tag = GetTag(highlight);
                    var range = tag.HighlightRange;
                    return new { highlight, range, newStart = range.Start, newLength = range.Text.Length - deltLength };
                }).Strict();
                var initialStart = replacementRange.Start;
                var replaceText = newText;
                var replaceTextLen = replaceText.Length;
                using (var replacementCopy = replacementRange.Duplicate)
                {
                    Logger.Trace($"Initial replacement range. Text=\"{origReplacementText}\",Start={initialStart}, Length={origReplacementText.Length}");
                    var replacementText = replacementCopy.Text;
                    var replacementTextLength = replacementText.Length;
                    int lengthToTrim = 1;

                    // Trims the common suffix, moving the copy's end back one character per match.
                    // For "colour" to "color", only the final "r" matches, leaving "colo" to place
                    // over "colou".
                    while (true)
                    {
                        if (replaceTextLen - lengthToTrim < 0 || replacementTextLength - lengthToTrim < 0 ||
                            replaceText[replaceTextLen - lengthToTrim] != replacementText[replacementText.Length - lengthToTrim])
                            break;

                        lengthToTrim++;

                        replacementCopy.MoveEnd(WdUnits.wdCharacter, -1);
                    }
                    lengthToTrim -= 1;

                    if (lengthToTrim > 0)
                    {
                        replaceText = replaceText.Remove(replaceText.Length - lengthToTrim);
                        replacementTextLength -= lengthToTrim;
                    }

                    // Then trims the common prefix; "colo" matches fully, so the copy shrinks to
                    // the single "u" and replaceText becomes empty, which deletes it.
                    lengthToTrim = 0;
                    while (lengthToTrim < replaceText.Length &&
                           lengthToTrim < replacementTextLength &&
                           replaceText[lengthToTrim] == replacementText[lengthToTrim])
                    {
                        lengthToTrim++;
                        replacementCopy.MoveStart(WdUnits.wdCharacter, 1);
                    }

                    if (lengthToTrim > 0)
                    {
                        replaceText = replaceText.Substring(lengthToTrim);
                    }

                    // When the trimmed range holds a hyperlink, the first link's display text is
                    // edited as a string instead of through replaceFunc: the offset from the
                    // link's start is counted one character at a time, then the range's text
                    // length is cut out there and replaceText inserted.
                    using (var hyperlinks = replacementCopy.Hyperlinks)
                    {
                        if (hyperlinks.Count > 0)
                        {
                            using (var link = hyperlinks[1])
                            using (var linkRange = link.Range)
                            {
                                if (replacementCopy.InRange(linkRange))
                                {
                                    var origSingleHyperlinkTextToDisplayLength = 0;
                                    var origSingleHyperlinkTextToDisplay = replacementCopy.Text;
                                    if (origSingleHyperlinkTextToDisplay != null)
                                    {
                                        origSingleHyperlinkTextToDisplayLength = origSingleHyperlinkTextToDisplay.Length;
                                    }
                                    var startPosOfReplacementToHyperlinkStart = 0;
                                    var failsafeCounter = 255;
                                    using (var replacementToHyperlinkStartAreaRange = replacementCopy.Duplicate)
                                    {
                                        while (replacementToHyperlinkStartAreaRange.Start > linkRange.Start)
                                        {
                                            failsafeCounter--;
                                            if (failsafeCounter < 0)
                                                return false;
                                            replacementToHyperlinkStartAreaRange.MoveStart(WdUnits.wdCharacter, -1);
                                            startPosOfReplacementToHyperlinkStart++;
                                        }
                                    }

                                    var linkTextToDisplay = link.TextToDisplay;
                                    Logger.Trace($"Replacing text within hyperlinks. Start={startPosOfReplacementToHyperlinkStart}, Length={origSingleHyperlinkTextToDisplayLength}, OriginalText=\"{linkTextToDisplay}\" ReplaceText=\"{replaceText}\"");

                                    var builder = new StringBuilder(linkTextToDisplay);
                                    //
                                    // Replace (to display) text within hyperlink, preserving rest text within hyperlink . e.g. if
                                    // hyperlink was "hello world" and you replace "world" with "mom", final content would be "hello mom".
                                    //
                                    builder.Remove(startPosOfReplacementToHyperlinkStart, origSingleHyperlinkTextToDisplayLength);
                                    builder.Insert(startPosOfReplacementToHyperlinkStart, replaceText);

                                    link.TextToDisplay = builder.ToString();
                                }
                                else
                                {
                                    return false; // Panic!
                                }
                            }
                        }
                        else
                        {
                            Logger.Trace($"Final replacing range. Start={replacementCopy.Start}, End={replacementCopy.End}, RangeText=\"{replacementCopy.Text}\", ReplaceText=\"{replaceText}\"");
                            replaceFunc(replacementCopy, replaceText);
                        }
                    }
                }
                // The context range is rebuilt from its original start to cover the full new text,
                // since the edit may have shifted or collapsed it.
                replacementRange.Start = initialStart;
                replacementRange.End = initialStart;
                replacementRange.MoveEnd(WdUnits.wdCharacter, replaceTextLen);

                // ReplacedText is cleared when the new text equals the context's Text, and the
                // same rule applies to each highlight below.
                alert.Context.ReplacedText = newText == alert.Context.Text ? null : newText;

                seqOfHighlightRangeInfo.Iter(hsi =>
                {
                    hsi.range.Start = hsi.newStart;
                    hsi.range.End = hsi.newStart;
                    hsi.range.MoveEnd(WdUnits.wdCharacter, hsi.newLength);
                    hsi.highlight.ReplacedText = hsi.range.Text == hsi.highlight.Text ? null : hsi.range.Text;
                });

                return true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return false;
        }

        public List<XAffectedZone> AffectedZones { get; set; }

        /// <summary>
        /// Only an earlier tag with the same style object and an intersecting range counts; the
        /// level then becomes one more than that tag's, capped at the last color index.
        /// </summary>
        bool CalculateUnderlineLevel(XAlertTag previousAlertTag)
        {
            if (
                ReferenceEquals(alertHighlightStyle, previousAlertTag.alertHighlightStyle) &&
                XUtilities.Intersects(this.HighlightRange, previousAlertTag.HighlightRange)
            )
            {
                this.underlineLevel = previousAlertTag.underlineLevel + 1;
                if (this.underlineLevel >= this.alertHighlightStyle.UnderlineColors.Length)
                {
                    this.underlineLevel = this.alertHighlightStyle.UnderlineColors.Length - 1;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Order matters: each tag starts at level 0 and takes its level from the nearest earlier
        /// matching tag, skipping non-matching ones. E.g. three overlapping tags of one style get
        /// 0, 1, 2; a fourth overlapping one would get 3, capped to 2 with three colors.
        /// </summary>
        public static void CalculateUnderlineLevel(IEnumerable<XAlertTag> tags)
        {
            var aa = tags.ToList();

            for (int i = 0; i < aa.Count; i++)
            {
                int k = i - 1;
                var t1 = aa[i];
                t1.underlineLevel = 0;
                while (k >= 0)
                {
                    var t2 = aa[k];
                    if (t1.CalculateUnderlineLevel(t2))
                    {
                        break;
                    }
                    k--;
                }
            }
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Repeated calls do nothing, and IsDisposed is set even when disposing a range throws.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            try
            {
                HighlightRange.Dispose();
                ReplacementRange.Dispose();
            }
            finally
            {
                IsDisposed = true;
            }
        }
    }
}
