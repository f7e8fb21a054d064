using System.Windows;
using System.Windows.Controls;

namespace Elvera.AddIn.UI.View.Controls
{
    /// <summary>
    /// An attached VerticalOffset for a ScrollViewer, whose own VerticalOffset is read-only: setting
    /// (or animating) it scrolls the viewer there.
    /// </summary>
    public static class ScrollViewerUtilities
    {
        public static readonly DependencyProperty VerticalOffsetProperty = DependencyProperty.RegisterAttached(
            "VerticalOffset",
            typeof(double),
            typeof(ScrollViewerUtilities),
            new FrameworkPropertyMetadata(0.0, OnVerticalOffsetChanged));

        public static double GetVerticalOffset(DependencyObject target) => (double)target.GetValue(VerticalOffsetProperty);

        public static void SetVerticalOffset(DependencyObject target, double value) => target.SetValue(VerticalOffsetProperty, value);

        private static void OnVerticalOffsetChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            (target as ScrollViewer)?.ScrollToVerticalOffset((double)e.NewValue);
        }
    }
}
