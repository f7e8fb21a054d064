using System;
using System.Collections.Generic;
using Elvera.Utils.Automation.UIAutomation;
using UIAutomationClient;
using tagRECT = UIAutomationClient.tagRECT;

namespace Elvera.Utils.Automation.UIAutomation.Extensions
{
    /// <summary>
    /// Extension helpers over UI Automation text ranges: emptiness, full text, screen rectangles,
    /// endpoint wrappers and an overlap test.
    /// </summary>
    public static class UIAutomationTextRangeExtensions
    {
        private static readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A range is empty when its start and end compare equal, as for a collapsed caret.
        /// </summary>
        public static bool IsEmpty(this IUIAutomationTextRange textRange)
        {
            return textRange.CompareEndpoints(TextPatternRangeEndpoint.TextPatternRangeEndpoint_Start, textRange,
                       TextPatternRangeEndpoint.TextPatternRangeEndpoint_End) == 0;
        }

        public static string GetText(this IUIAutomationTextRange textRange)
        {
            // Passing -1 asks for the whole text of the range with no length limit.
            return textRange.GetText(-1);
        }

        /// <summary>
        /// Returns one rectangle per line or fragment the provider reports; any failure yields the
        /// rectangles built so far, which is an empty list when the call itself throws.
        /// </summary>
        public static List<tagRECT> GetBoundingRects(this IUIAutomationTextRange textRange)
        {
            var boundingRectangles = new List<tagRECT>();

            try
            {
                var rectangles = textRange.GetBoundingRectangles();
                // The provider returns flat quadruples of left, top, width, height; the "Length -
                // 3" bound drops a trailing incomplete group, so 10 values give two rectangles.
                for (var i = 0; i < rectangles.Length - 3; i += 4)
                {
                    var rect = new tagRECT();
                    rect.left = (int)rectangles[i];
                    rect.top = (int)rectangles[i + 1];
                    // Width and height become right and bottom edges: left 10 with width 50 gives
                    // right 60.
                    rect.right = rect.left + (int)rectangles[i + 2];
                    rect.bottom = rect.top + (int)rectangles[i + 3];
                    boundingRectangles.Add(rect);
                }
            }
            catch (Exception e)
            {
                _logger.Warn(e, "Failed to get text bounds");
            }

            return boundingRectangles;
        }

        public static TextRangeEndpoint StartEndpoint(this IUIAutomationTextRange textRange)
        {
            return new TextRangeEndpoint(textRange, TextPatternRangeEndpoint.TextPatternRangeEndpoint_Start);
        }

        public static TextRangeEndpoint EndEndpoint(this IUIAutomationTextRange textRange)
        {
            return new TextRangeEndpoint(textRange, TextPatternRangeEndpoint.TextPatternRangeEndpoint_End);
        }

        /// <summary>
        /// IUIAutomationTextRange.CompareEndpoints() always returns 0 value, so we can't use it there
        /// Instead we assume that range1 has 1 endpoint before range2's start OR after its end IF range1 doesn't intersect with range2
        /// </summary>
        /// <param name="range1">the range to perform check from</param>
        /// <param name="range2">the range to check inclusion in</param>
        /// <returns>Indicates
        /// that the range1 has endpoints both inside the range2
        /// OR the range2 has endpoints both inside the range1
        /// </returns>
        public static bool IntersectsWith(this IUIAutomationTextRange range1, IUIAutomationTextRange range2)
        {
            // Only start endpoints are tested, in both directions, and ranges whose starts coincide
            // are reported as intersecting.
            return IsEndpointInRange(range1, TextPatternRangeEndpoint.TextPatternRangeEndpoint_Start, range2) ||
                   IsEndpointInRange(range2, TextPatternRangeEndpoint.TextPatternRangeEndpoint_Start, range1) ||
                   range1.CompareEndpoints(TextPatternRangeEndpoint.TextPatternRangeEndpoint_Start, range2,
                       TextPatternRangeEndpoint.TextPatternRangeEndpoint_Start) == 0;
        }

        private static bool IsEndpointInRange(IUIAutomationTextRange source,
            TextPatternRangeEndpoint sourceEndpoint,
            IUIAutomationTextRange target)
        {
            // Strict comparisons: an endpoint lying exactly on the target's start or end counts as
            // outside.
            return target.CompareEndpoints(sourceEndpoint, source, TextPatternRangeEndpoint.TextPatternRangeEndpoint_Start) > 0 &&
                   target.CompareEndpoints(sourceEndpoint, source, TextPatternRangeEndpoint.TextPatternRangeEndpoint_End) < 0;
        }
    }
}
