/*
 * Code-behind for a user control that loads its XAML layout and adds one property, ScrollMargin,
 * registered as a dependency property so markup or styles can set or bind it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Elvera.UI.Classic.RevisionPopup {
    /// <summary>
    /// Interaction logic for LearnMoreContentWithScroll.xaml
    /// </summary>
    public partial class LearnMoreContentWithScroll : UserControl {
        public LearnMoreContentWithScroll() {
            InitializeComponent();
        }

        public Thickness ScrollMargin {
            get => (Thickness)GetValue(ScrollMarginProperty);
            set => SetValue(ScrollMarginProperty, value);
        }

        /// <summary>
        /// The metadata supplies the default, so reading ScrollMargin returns 16 left, 0 top, 16
        /// right, 16 bottom until a value is set.
        /// </summary>
        public static readonly DependencyProperty ScrollMarginProperty =
            DependencyProperty.Register(
                nameof(ScrollMargin),
                typeof(Thickness),
                typeof(LearnMoreContentWithScroll),
                new FrameworkPropertyMetadata(
                    new Thickness(16d, 0d, 16d, 16d)
                )
            );
    }
}
