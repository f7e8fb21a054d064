/*
 * Code-behind for a header control that loads its XAML and exposes one bool dependency property,
 * InStickyMode, for the markup and its hosts to bind to or trigger on.
 */
using System.Windows;

namespace Elvera.UI.Classic.LongForm
{
    public partial class DocumentRangeStatusHeader
    {
        public DocumentRangeStatusHeader()
        {
            InitializeComponent();
        }

        public bool InStickyMode
        {
            get => (bool)GetValue(InStickyModeProperty);
            set => SetValue(InStickyModeProperty, value);
        }

        /// <summary>
        /// Defaults to false, so the header starts out of sticky mode; as a dependency property it
        /// can be bound, styled or animated, which a plain CLR property could not.
        /// </summary>
        public static readonly DependencyProperty InStickyModeProperty = DependencyProperty
                                                                        .Register(nameof(InStickyMode), typeof(bool),
                                                                         typeof(DocumentRangeStatusHeader),
                                                                                  new PropertyMetadata(false));
    }
}
