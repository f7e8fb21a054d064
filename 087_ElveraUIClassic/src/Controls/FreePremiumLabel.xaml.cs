/*
 * Code-behind for a WPF user control: the constructor builds its XAML-defined content, and a
 * dependency property holds a corner radius that styles or bindings can set.
 */
using System.Windows;
using System.Windows.Controls;

namespace Elvera.UI.Classic.Controls
{
    /// <summary>
    ///     Interaction logic for FreePremiumLabel.xaml
    /// </summary>
    public partial class FreePremiumLabel : UserControl
    {
        /// <summary>
        /// The default is CornerRadius(0), which gives square corners. The wrapper below only calls
        /// GetValue/SetValue, so bindings and styles stay in effect.
        /// </summary>
        public static readonly DependencyProperty LabelCornerRadiusProperty = DependencyProperty.Register(
            nameof(LabelCornerRadius), typeof(CornerRadius), typeof(FreePremiumLabel), new FrameworkPropertyMetadata(new CornerRadius(0)));
        
        public FreePremiumLabel()
        {
            InitializeComponent();
        }

        public CornerRadius LabelCornerRadius
        {
            get => (CornerRadius)GetValue(LabelCornerRadiusProperty);
            set => SetValue(LabelCornerRadiusProperty, value);
        }
    }
}
