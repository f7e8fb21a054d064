/*
 * Converts between UIA tagRECT/tagPOINT and WPF Rect/Point, and computes rectangle emptiness, size
 * and intersection.
 */
using System;
using System.Windows;
using UIAutomationClient;

namespace Elvera.Utils.Automation.Utils
{
    /// <summary>
    /// A utility class for certain geometric calculations.
    /// </summary>
    public static class GeometryExtensions
    {
        /// <summary>
        /// Zero or negative width or height counts as empty.
        /// </summary>
        public static bool IsEmpty(this tagRECT rect) =>
            rect.right <= rect.left || rect.bottom <= rect.top;

        /// <summary>
        /// Right and bottom are clamped to at least left and top, so disjoint inputs give an empty
        /// rectangle. Example (left,top,right,bottom): (0,0,10,10) and (5,5,20,20) give
        /// (5,5,10,10); with (20,0,30,10), left and right are both 20.
        /// </summary>
        public static tagRECT Intersection(this tagRECT rect1, tagRECT rect2)
        {
            var rect = new tagRECT();
            rect.left = Math.Max(rect1.left, rect2.left);
            rect.top = Math.Max(rect1.top, rect2.top);
            rect.right = Math.Max(rect.left, Math.Min(rect1.right, rect2.right));
            rect.bottom = Math.Max(rect.top, Math.Min(rect1.bottom, rect2.bottom));
            return rect;
        }

        /// <summary>
        /// Casts truncate toward zero: 10.7 becomes 10, -0.5 becomes 0.
        /// </summary>
        public static tagRECT FromRect(Rect rect) =>
            new tagRECT
            {
                top = (int)rect.Top,
                bottom = (int)rect.Bottom,
                left = (int)rect.Left,
                right = (int)rect.Right
            };

        public static Point ToPoint(this tagPOINT point) => new Point(point.x, point.y);

        public static int Width(this tagRECT rect) => rect.right - rect.left;

        public static int Height(this tagRECT rect) => rect.bottom - rect.top;

        /// <summary>
        /// Width and height are clamped to 0 because WPF Rect rejects negative sizes.
        /// </summary>
        public static Rect ToRect(this tagRECT rect) =>
            new Rect(
                rect.left,
                rect.top,
                Math.Max(0, rect.Width()),
                Math.Max(0, rect.Height())
            );
    }
}
