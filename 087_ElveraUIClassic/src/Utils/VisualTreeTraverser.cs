using System.Windows;
using System.Windows.Media;
using LanguageExt;

namespace Elvera.Desktop.Attachment.Utils
{
    /// <summary>
    /// Walks WPF's visual tree.
    /// </summary>
    public static class VisualTreeTraverser
    {
        /// <summary>
        /// The nearest ancestor of the element that is a T, not counting the element itself.
        /// </summary>
        public static Option<T> FindAncestor<T>(DependencyObject element) where T : DependencyObject
        {
            for (var parent = element is null ? null : VisualTreeHelper.GetParent(element); parent != null;
                 parent = VisualTreeHelper.GetParent(parent))
            {
                if (parent is T ancestor)
                {
                    return ancestor;
                }
            }

            return Option<T>.None;
        }
    }
}
