/*
 * Tracks one span of a Word document in two coordinate sets, local Start/End and
 * GlobalStart/GlobalEnd, together with its current, original and replacement text and an attached
 * tag. MoveToStart shifts only the local pair, while UpdateGlobalBounds moves the global pair and
 * carries each end's delta over to the local pair. TagStart and TagEnd read positions from the
 * tag's replacement range, and FixExpendedToLeftRange trims that range when it has grown leftward.
 */
using System;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.AddIn.Utils;
using NetOffice.WordApi;

namespace Elvera.AddIn.Model.MultiRangeAlerts
{
    public abstract class AlertRange : IAlertRange
    {
        public int Start { get; internal set; }

        public int End { get; internal set; }

        public int GlobalStart { get; internal set; }

        public int GlobalEnd { get; internal set; }

        public string Text { get; private set; }

        public string OriginalText { get; internal set; }

        public string ReplacedText { get; set; }

        public char? RightCharAfterChange { get; set; }

        /// <summary>
        /// Measured on the global bounds, so MoveToStart never changes it.
        /// </summary>
        public int Length => GlobalEnd - GlobalStart;

        private object tag;

        public object Tag
        {
            get => tag;
            // The tag that XAlertTag.GetTag returns for this range is disposed before the new
            // value is stored.
            set
            {
                XAlertTag.GetTag(this)?.Dispose();
                tag = value;
            }
        }

        public int TagStart
        {
            get
            {
                var tag = Tag as XAlertTag;
                // Yields -1 when Tag is not an XAlertTag or has no ReplacementRange, and stays 0
                // when reading the range throws.
                var result = 0;
                try
                {
                    result = tag?.ReplacementRange?.Start ?? -1;
                }
                catch
                {
                    // ignored
                }

                return result;
            }
        }

        public int TagEnd
        {
            get
            {
                var tag = Tag as XAlertTag;
                var result = 0;
                try
                {
                    result = tag?.ReplacementRange?.End ?? -1;
                }
                catch
                {
                    // ignored
                }

                return result;
            }
        }

        public void MoveToStart(int newStartPosition)
        {
            // End moves by the same delta, so the local length is kept: Start 5, End 9, moved to
            // 10 gives End 14.
            var startDelta = newStartPosition - Start;
            Start = newStartPosition;
            End += startDelta;
        }

        public void UpdateGlobalBounds(int newStart, int newEnd)
        {
            // Each local end shifts by its global delta: GlobalStart 100 to 103 moves Start from 3
            // to 6.
            var startDeltaAtGlobal = newStart - GlobalStart;
            GlobalStart = newStart;
            Start += startDeltaAtGlobal;

            var endDeltaAtGlobal = newEnd - GlobalEnd;
            GlobalEnd = newEnd;
            End += endDeltaAtGlobal;
        }

        public virtual void UpdateText(string text)
        {
            Text = text;
        }

        public void FixExpendedToLeftRange()
        {
            var notFormattedRange = XAlertTag.GetRange(this);
            var originalText = ReplacedText ?? Text;

            // Nothing is trimmed unless the range text is longer than the expected text.
            if (notFormattedRange.Text.Length <= originalText.Length)
            {
                return;
            }

            var lastIndex = notFormattedRange.Text.LastIndexOf(originalText, StringComparison.CurrentCulture);

            // A result of -1 (no match) or 0 (already aligned) leaves the range unchanged.
            if (lastIndex <= 0)
            {
                return;
            }

            using (var rng = XUtilities.GetRangeIgnoreFormattingImproved(notFormattedRange, 0, lastIndex))
            {
                // The range start is moved to where the last match begins, dropping the extra text
                // on the left: for "xx abc" with expected "abc", lastIndex 3 cuts off "xx ".
                notFormattedRange.SetRange(rng.End, notFormattedRange.End);
            }
        }
    }
}
