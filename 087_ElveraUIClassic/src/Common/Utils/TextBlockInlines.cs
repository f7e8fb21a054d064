using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Elvera.UI.Classic.Common.Utils {
    /// <summary>
    /// Lets a view bind a view model's formatted Inline as the content of a TextBlock, which WPF
    /// does not offer through the Inlines collection.
    /// </summary>
    public static class TextBlockInlines {
        public static readonly DependencyProperty InlineProperty = DependencyProperty.RegisterAttached(
            "Inline", typeof(Inline), typeof(TextBlockInlines), new PropertyMetadata(null, OnInlineChanged));

        public static Inline GetInline(TextBlock textBlock) => (Inline)textBlock.GetValue(InlineProperty);

        public static void SetInline(TextBlock textBlock, Inline value) => textBlock.SetValue(InlineProperty, value);

        private static void OnInlineChanged(DependencyObject element, DependencyPropertyChangedEventArgs e) {
            if (element is TextBlock textBlock) {
                textBlock.Inlines.Clear();
                if (e.NewValue is Inline inline) {
                    textBlock.Inlines.Add(inline);
                }
            }
        }
    }
}
