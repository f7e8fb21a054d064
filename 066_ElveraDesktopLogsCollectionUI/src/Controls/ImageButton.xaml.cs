/*
 * Code-behind for a Button subclass that loads its markup and registers four dependency
 * properties: an image, a hover brush, a pressed brush and an image margin. Because these are
 * dependency properties, XAML styles, templates and bindings can set or read them like built-in
 * Button properties.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Elvera.Desktop.LogsCollection.UI.Controls
{
    [ExcludeFromCodeCoverage]
    public partial class ImageButton : Button
    {
        /// <summary>
        /// Registered without metadata, so each reference-typed property here defaults to null
        /// until a style or binding sets it.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(ImageButton));

        public static readonly DependencyProperty HoverColorBrushProperty =
            DependencyProperty.Register("HoverColorBrush", typeof(SolidColorBrush), typeof(ImageButton));

        public static readonly DependencyProperty PressedColorBrushProperty =
            DependencyProperty.Register("PressedColorBrush", typeof(SolidColorBrush), typeof(ImageButton));

        /// <summary>
        /// Thickness is a value type, so with no metadata this defaults to a zero margin on all
        /// sides.
        /// </summary>
        public static readonly DependencyProperty ImageMarginProperty =
            DependencyProperty.Register("ImageMargin", typeof(Thickness), typeof(ImageButton));

        public ImageButton()
        {
            InitializeComponent();
        }

        public ImageSource ImageSource
        {
            // Bindings and styles call GetValue and SetValue directly and skip these wrappers, so
            // logic added to the accessors would not run in those cases.
            get => (ImageSource) GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public SolidColorBrush HoverColorBrush
        {
            get => (SolidColorBrush) GetValue(HoverColorBrushProperty);
            set => SetValue(HoverColorBrushProperty, value);
        }

        public SolidColorBrush PressedColorBrush
        {
            get => (SolidColorBrush) GetValue(PressedColorBrushProperty);
            set => SetValue(PressedColorBrushProperty, value);
        }

        public Thickness ImageMargin
        {
            get => (Thickness) GetValue(ImageMarginProperty);
            set => SetValue(ImageMarginProperty, value);
        }
    }
}
