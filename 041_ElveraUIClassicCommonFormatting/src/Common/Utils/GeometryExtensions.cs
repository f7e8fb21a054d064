using System.Windows;

namespace Elvera.UI.Common.Utils {
    /// <summary>
    /// Small sums on WPF rectangles and points.
    /// </summary>
    public static class GeometryExtensions {
        /// <summary>
        /// The rectangle grown by the margins on each side, e.g. 2 and 2 make it 4 wider and 4 taller.
        /// </summary>
        public static Rect AddMargins(this Rect rect, double horizontal, double vertical) =>
            new Rect(rect.X - horizontal, rect.Y - vertical, rect.Width + 2 * horizontal, rect.Height + 2 * vertical);

        public static Point OffsetBy(this Point point, double x, double y) => new Point(point.X + x, point.Y + y);
    }
}
