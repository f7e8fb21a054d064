/*
 * WPF control that holds a reference to a VBarView through a dependency property, so its XAML can
 * bind against that bar; the property defaults to null.
 */
using System.Windows;
using System.Windows.Controls;

namespace Elvera.Desktop.Main.UserInterface.Fluid
{
    public partial class VBarSticker : UserControl, INonHighlightBoxView
    {
        public VBarSticker()
        {
            InitializeComponent();
        }

        public VBarView VBar
        {
            get { return (VBarView)GetValue(VBarProperty); }
            set { SetValue(VBarProperty, value); }
        }

        public static readonly DependencyProperty VBarProperty =
            DependencyProperty.Register("VBar", typeof(VBarView), typeof(VBarSticker), new PropertyMetadata());
    }
}
