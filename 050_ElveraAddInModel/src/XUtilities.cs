/*
 * Helpers over Word ranges for reading and writing alert formatting (underline, underline color
 * and background shading), for stripping that formatting out again, and for mapping text offsets
 * to Word ranges. Every formatting getter and setter checks that the range has text and logs and
 * swallows exceptions, so a failed COM call leaves formatting unchanged and reads fall back to
 * automatic or none. The two Clean methods share ClearFormatting, which clears the whole range or,
 * when the range reports a mixed value, each formatted run found by a per-character scan. The
 * offset helpers translate counts of Range.Text characters into Word positions, which differ
 * whenever the text length and the Start–End span disagree.
 */
using System;
using System.Linq;
using Elvera.AddIn.Model.Checking;
using Elvera.Batteries;
using Elvera.Logging;
using Elvera.Multitasking;
using NetOffice;
using NetOffice.WordApi;
using NetOffice.WordApi.Enums;

namespace Elvera.AddIn.Model
{
    public static class XUtilities
    {
        private static readonly ILoggerEx Logger = Elvera.Logging.Logging.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Reads the background pattern color of the font shading. A null Text or any logged
        /// exception yields wdColorAutomatic, and the font and shading wrappers are disposed before
        /// returning.
        /// </summary>
        public static WdColor GetBackgroundColor(Range r)
        {
            try
            {
                if (r.Text != null)
                {
                    using (var font = r.Font)
                    {
                        using (var shading = font.Shading)
                        {
                            var value = shading.BackgroundPatternColor;
                            return value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return WdColor.wdColorAutomatic;
        }

        /// <summary>
        /// Writes the background pattern color through the font shading. It does nothing when Text
        /// is null and only logs failures, so callers cannot tell whether the color was applied.
        /// </summary>
        public static void SetBackgroundColor(Range r, WdColor c)
        {
            try
            {
                if (r.Text != null)
                {
                    using (var font = r.Font)
                    {
                        using (var shading = font.Shading)
                        {
                            shading.BackgroundPatternColor = c;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public static void GetUnderlineAndColor(Range r, out WdUnderline underline, out WdColor color)
        {
            // Defaults are set before the try so the out values stay defined when Text is null or
            // a COM call throws.
            underline = WdUnderline.wdUnderlineNone;
            color = WdColor.wdColorAutomatic;
            try
            {
                if (r.Text != null)
                {
                    using (var font = r.Font)
                    {
                        underline = font.Underline;
                        color = font.UnderlineColor;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Applies the style with wdColorAutomatic as its color; CleanCreepedUnderline uses this to
        /// reset both to plain.
        /// </summary>
        public static void SetUnderlineAndColor(Range r, WdUnderline u)
        {
            SetUnderlineAndColor(r, u, WdColor.wdColorAutomatic);
        }

        /// <summary>
        /// Sets color, then style, with no exception handling of its own; both callers run it
        /// inside SetUnderlineAndColor's try block.
        /// </summary>
        private static void SetUnderlineAndColorInternal(Range r, WdUnderline u, WdColor color)
        {
            if (r.Text != null)
            {
                using (var font = r.Font)
                {
                    font.UnderlineColor = color;
                    font.Underline = u;
                }
            }
        }

        /// <summary>
        /// Underlines a range but leaves math zones untouched. A range without OMaths gets the
        /// format in one call; otherwise each character outside a math zone is formatted on its
        /// own.
        /// </summary>
        public static void SetUnderlineAndColor(Range r, WdUnderline u, WdColor color)
        {
            try
            {
                if (r.Text != null)
                {
                    // NoProofing is set on the whole range, math characters included, before
                    // either path runs.
                    r.NoProofing = 1;
                    // Setting "underline" attribute for embedded fields in Word add-in software may lead to problems
                    // (e.g., modification or loss of the formulas). Hence avoid setting "underline" attribute for
                    // ranges that include any embedded field (i.e. OMaths objects).
                    using (var oMaths = r.OMaths)
                    {
                        if (oMaths.Count == 0)
                        {
                            SetUnderlineAndColorInternal(r, u, color);
                        }
                        else
                        {
                            // This code will be executed very rarely. Usually there are 0 or 1 embedded fields in document.
                            // Hence there is no need to optimize the algorithm below in algorithmic sense - just use it "as is".
                            var d = r.Duplicate;
                            // d becomes a one-character range at r's start and walks forward with
                            // Next, so the OMaths test skips only characters inside a math zone.
                            d.End = d.Start + 1;
                            // The number of steps is the length of r.Text, not r.End minus
                            // r.Start.
                            foreach (var index in Enumerable.Range(0, r.Text.Length))
                            {
                                using (var dOMaths = d.OMaths)
                                {
                                    if (dOMaths.Count == 0)
                                    {
                                        SetUnderlineAndColorInternal(d, u, color);
                                    }
                                }

                                // The old wrapper is released only after Next has produced its
                                // successor from it; d can end up null when there is no next
                                // character, hence the null check after the loop.
                                var rd = d;
                                d = d.Next(WdUnits.wdCharacter);
                                rd.ReleaseCOMProxy();
                            }

                            if (d != null)
                            {
                                d.ReleaseCOMProxy();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Underline, underline color and background color are compared with this value to decide
        /// that a range reports mixed formatting and must be scanned character by character.
        /// </summary>
        private const int MixedFormat = 9999999;

        public static bool IsMixedUnderlineFormat(WdUnderline underline, WdColor color)
        {
            // One mixed attribute, style or color, is enough to force the per-character scan.
            return (int) underline == MixedFormat || color == (WdColor) MixedFormat;
        }

        public static void CleanCreepedUnderline(Range range)
        {
            // Alert underlines are the characters XAlertTag.UnderlineStyleWasUsed accepts; those
            // runs are reset to no underline with automatic color.
            ClearFormatting(
                range,
                r =>
                {
                    GetUnderlineAndColor(r, out var u, out var c);
                    return IsMixedUnderlineFormat(u, c);
                },
                r =>
                {
                    GetUnderlineAndColor(r, out var u, out var c);
                    return XAlertTag.UnderlineStyleWasUsed(u, c);
                },
                r => SetUnderlineAndColor(r, WdUnderline.wdUnderlineNone));
        }

        public static void CleanCreepedHighlight(Range range)
        {
            // Same scheme for highlights: a character is formatted when
            // AlertHighlightStyle.IsHighlighColor accepts its background color.
            ClearFormatting(
                range,
                r => GetBackgroundColor(r) == (WdColor) MixedFormat,
                r => AlertHighlightStyle.IsHighlighColor(GetBackgroundColor(r)),
                r =>
                {
                    // Once we use any other color than "Automatic (black)" color as background color, the text became visible only if "Automatic" color (i.e. white) was used explicitly.
                    // Hence we activated "Automatic" color explicitly - this will forcedly change background color of the text (with any color) to white color, and we'll change white color to "Automatic" (i.e. black) after this.
                    SetBackgroundColor(r, WdColor.wdColorWhite);
                    SetBackgroundColor(r, WdColor.wdColorAutomatic);
                });
        }

        /// <summary>
        /// If the range is not mixed, one isFormatted test on the whole range decides whether all
        /// of it is cleared. Otherwise every position from Start to End is tested as a
        /// one-character range, and each maximal run of formatted characters is cleared in one
        /// call.
        /// </summary>
        private static void ClearFormatting(Range range, Func<Range, bool> isMixedFormatting, Func<Range, bool> isFormatted,
            Action<Range> clearFormatting)
        {
            if (isMixedFormatting(range))
            {
                var initial = range.Start;
                var final = range.End;
                var i = initial;
                using (var rangeToCheck = range.Duplicate)
                {
                    // start holds the first position of the open formatted run, or null when none
                    // is open. Example: Start 10, End 15, with 11 and 12 formatted: the run opens
                    // at 11 and is cleared as [11,13) when 13 fails the test.
                    int? start = null;
                    for (; i < final; ++i)
                    {
                        rangeToCheck.SetRange(i, i + 1);

                        if (isFormatted(rangeToCheck))
                        {
                            if (start == null)
                            {
                                start = i;
                            }

                            continue;
                        }

                        if (start != null)
                        {
                            var end = i;
                            if (start < end)
                            {
                                // Reusing rangeToCheck for clearing is harmless because the next
                                // pass resets it with SetRange.
                                rangeToCheck.SetRange(start.Value, end);
                                clearFormatting(rangeToCheck);
                            }

                            start = null;
                        }
                    }

                    // A run reaching End is still open after the loop; i equals final here, so it
                    // is cleared up to End.
                    if (start != null)
                    {
                        var end = i;
                        if (start < end)
                        {
                            rangeToCheck.SetRange(start.Value, end);
                            clearFormatting(rangeToCheck);
                        }
                    }
                }
            }
            else if (isFormatted(range))
            {
                clearFormatting(range);
            }
        }

        /// <summary>
        /// Caps the one-character correction steps after each initial move, so a range whose Text
        /// never reaches the wanted length cannot loop forever.
        /// </summary>
        private const int _safeCounter = 255;

        /// <summary>
        ///     Note: DO NOT use this function after text can be modified.
        /// </summary>
        public static Range GetRangeIgnoreFormatting(Range range, int start, int length)
        {
            // The result starts start characters of Text after range.Start and covers length
            // characters of Text. A null Text or negative start returns null; the returned
            // duplicate is not disposed here, so the caller owns it.
            if (range.Text != null && start >= 0)
            {
                var result = range.Duplicate;

                using (var lowBound = result.Duplicate)
                {
                    // result is collapsed to range.Start and moved by start character units;
                    // lowBound still begins at range.Start and measures the Text lying before
                    // result.
                    result.SetRange(range.Start, range.Start);
                    result.MoveStart(WdUnits.wdCharacter, start);
                    lowBound.End = result.Start;
                    var safeCounter = _safeCounter;
                    // Character moves and Text length can disagree, so the start is nudged one
                    // character at a time until the preceding Text holds start characters or the
                    // cap runs out.
                    while (lowBound.Text.Length < start && safeCounter > 0)
                    {
                        result.MoveStart(WdUnits.wdCharacter, 1);
                        lowBound.End = result.Start;
                        --safeCounter;
                    }

                    // With length zero or negative only the start is mapped and the end is not
                    // adjusted.
                    if (length > 0)
                    {
                        // lowBound is reused to measure from result.Start, and the end grows the
                        // same way until the covered Text has length characters.
                        lowBound.Start = result.Start;
                        result.MoveEnd(WdUnits.wdCharacter, length);
                        lowBound.End = result.End;

                        safeCounter = _safeCounter;
                        while (lowBound.Text.Length < length && safeCounter > 0)
                        {
                            result.MoveEnd(WdUnits.wdCharacter, 1);
                            lowBound.End = result.End;
                            --safeCounter;
                        }
                    }
                }

                return result;
            }

            return null;
        }

        #region GetRangeIgnoreFormattingImproved

        /// <summary>
        ///     Note: Nested ranges in the result range will be broken!
        ///     For instance, if the FOLDINGTABLE is in the leftmost part of the resulted range:
        ///     All leftmost cells of the FOLDINGTABLE will be removed with all the contents.
        ///     Hence it is not recommended to use GetRangeIgnoreFormattingImproved method for ranges that contain nested
        ///     FOLDINGTABLEs in the initial and/or the final parts of the range.
        /// </summary>
        private static void MoveRange(Range parentRange, string parentText, Range r, int start)
        {
            // Collapses r to the point start characters of parentText after parentRange.Start.
            // When the Text length equals the span, the offset is added directly. Otherwise Text
            // is measured over candidate spans, first up to the offset and then by halving the
            // rest, and a character move finishes once at most LengthLimit characters remain.
            var initial = parentRange.Start;
            var final = parentRange.End;

            // Speeding up specific case when start is 0.
            if (start == 0)
            {
                r.SetRange(initial, initial);
                return;
            }

            // Speeding up specific case when parentRange's text length matches its character span (hence we fall into trivial case).
            if (parentText.Length == final - initial)
            {
                r.SetRange(initial + start, initial + start);
                return;
            }

            // Probe the span that would hold start characters if positions and text matched,
            // widened by one character move; exactly start characters of Text puts the target at
            // its end.
            r.SetRange(initial, initial + start - 1);
            r.MoveEnd(WdUnits.wdCharacter, 1);
            var rangeTextLength = r.Text.Length;
            if (rangeTextLength == start)
            {
                r.SetRange(r.End, r.End);
                return;
            }

            // Too little text means the probe lies wholly before the target, so its text is
            // consumed and the search resumes at its end. Example: span 0 to 1000 with start 600
            // and a probe of 595 characters: start becomes 5, and the short move finishes from the
            // probe's end.
            if (rangeTextLength < start)
            {
                start -= rangeTextLength;
                initial = r.End;
            }

            // Speeding up specific case when final offset is relatively small. 
            if (start <= LengthLimit)
            {
                // Also reached when the probe held more text than wanted; the move then starts
                // again from the unchanged initial.
                r.SetRange(initial, initial);
                r.MoveStart(WdUnits.wdCharacter, start);
                return;
            }

            // Bisection over initial to final: each pass measures Text over initial to middle plus
            // one character and keeps the half that holds the target, for at most 20 passes.
            var middle = initial + (final - initial) / 2;
            var safeCounter = 20;
            while (start > LengthLimit && safeCounter-- > 0)
            {
                r.SetRange(initial, middle);
                r.MoveEnd(WdUnits.wdCharacter, 1);
                // The probe reached final, so halving stops and the character move after the loop
                // finishes from initial.
                if (r.End >= final)
                {
                    break;
                }

                rangeTextLength = r.Text.Length;
                // The left half lies before the target: its text is consumed and the right half is
                // searched.
                if (rangeTextLength < start)
                {
                    initial = middle;
                    start -= rangeTextLength;
                    middle = initial + (final - initial) / 2;
                    continue;
                }

                if (rangeTextLength == start)
                {
                    r.SetRange(r.End, r.End);
                    return;
                }

                // The left half's Text length equals middle minus initial, so positions and text
                // agree there and the offset is added directly.
                if (rangeTextLength == middle - initial)
                {
                    r.SetRange(initial + start, initial + start);
                    return;
                }

                // The target lies inside the left half, so the window shrinks to it.
                final = middle;
                middle = initial + (final - initial) / 2;
            }

            // Fallback once the loop stops through the cap, an overrun, or the remaining offset
            // dropping to LengthLimit or below.
            r.SetRange(initial, initial);
            r.MoveStart(WdUnits.wdCharacter, start);
        }

        public static Range MoveRangePositionIgnoreFormattingImproved(Range baseRange, int moveLeft, int moveRight)
        {
            // The duplicate's start moves left by moveLeft and its end right by moveRight. Zero
            // skips the COM call, negative counts move the other way, and the caller owns the
            // duplicate.
            var result = baseRange.Duplicate;

            if (moveLeft != 0)
            {
                result.MoveStart(WdUnits.wdCharacter, -moveLeft);
            }

            if (moveRight != 0)
            {
                result.MoveEnd(WdUnits.wdCharacter, moveRight);
            }

            return result;
        }

        /// <summary>
        /// Offsets up to this many characters use one character move; longer ones use bisection in
        /// MoveRange or a direct end jump in GetRangeIgnoreFormattingImproved.
        /// </summary>
        private const int LengthLimit = 200;

        /// <summary>
        ///     Note: Nested ranges in the result range will be broken!
        ///     For instance, if the FOLDINGTABLE is in the leftmost part of the resulted range:
        ///     All leftmost cells of the FOLDINGTABLE will be removed with all the contents.
        ///     Hence it is not recommended to use GetRangeIgnoreFormattingImproved method for ranges that contain nested
        ///     FOLDINGTABLEs in the initial and/or the final parts of the range.
        /// </summary>
        public static Range GetRangeIgnoreFormattingImproved(this Range unitRange, int start, int length)
        {
            // Same contract as GetRangeIgnoreFormatting, but MoveRange places the start and a long
            // length is reached by jumping the end; the same one-character corrections then run. A
            // null Text or negative start returns null.
            var unitText = unitRange.Text;
            if (unitText != null && start >= 0)
            {
                var result = unitRange.Duplicate;

                using (var lowBound = result.Duplicate)
                {
                    MoveRange(unitRange, unitText, result, start);
                    lowBound.End = result.Start;
                    var safeCounter = _safeCounter;
                    while (lowBound.Text.Length < start && safeCounter > 0)
                    {
                        result.MoveStart(WdUnits.wdCharacter, 1);
                        lowBound.End = result.Start;
                        --safeCounter;
                    }

                    if (length > 0)
                    {
                        lowBound.Start = result.Start;
                        // A length over LengthLimit sets End to Start plus length minus 1, then
                        // moves it by the gap between length and the covered Text. Example: length
                        // 500 covering 497 characters moves it 3; a surplus gives a negative move
                        // that pulls the end back.
                        if (length > LengthLimit)
                        {
                            result.End = result.Start + length - 1;
                            result.MoveEnd(WdUnits.wdCharacter, length - result.Text.Length);
                        }
                        else
                        {
                            result.MoveEnd(WdUnits.wdCharacter, length);
                        }

                        lowBound.End = result.End;

                        safeCounter = _safeCounter;
                        while (lowBound.Text.Length < length && safeCounter > 0)
                        {
                            result.MoveEnd(WdUnits.wdCharacter, 1);
                            lowBound.End = result.End;
                            --safeCounter;
                        }
                    }
                }

                return result;
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Returns the first window whose Active flag is set. A null document, no active window, or
        /// a COM failure returns null, and failures are logged at debug level only.
        /// </summary>
        public static Window GetActiveWindow(Document doc)
        {
            try
            {
                if (doc != null)
                {
                    using (var windows = doc.Windows)
                    {
                        foreach (Window window in windows)
                        {
                            if (window.Active)
                            {
                                return window;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.DebugException("Couldn't get active window", ex);
            }

            return null;
        }

        /// <summary>
        /// Ranges are closed intervals, so touching ranges (r1.End equal to r2.Start) count as
        /// intersecting; a null range never intersects.
        /// </summary>
        public static bool Intersects(Range r1, Range r2)
        {
            if (r1 == null || r2 == null)
            {
                return false;
            }

            return r1.End >= r2.Start && r1.Start <= r2.End;
        }

        /// <summary>
        /// Same closed-interval test on (start, end) tuples: true when either end of r2 lies inside
        /// r1 or r1 lies inside r2. Example: (0, 5) and (5, 9) intersect at 5; (0, 5) and (6, 9) do
        /// not.
        /// </summary>
        public static bool Intersects((int, int) r1, (int, int) r2)
        {
            return r1.Item1 <= r2.Item1 && r2.Item1 <= r1.Item2
                || r1.Item1 <= r2.Item2 && r2.Item2 <= r1.Item2
                || r1.Item1 <= r2.Item1 && r2.Item2 <= r1.Item2
                || r2.Item1 <= r1.Item1 && r1.Item2 <= r2.Item2;
        }
    }
}
