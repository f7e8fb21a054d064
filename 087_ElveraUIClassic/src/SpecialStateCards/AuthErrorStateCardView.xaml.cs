/*
 * Code-behind for a WPF user control whose constructor just loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Elvera.UI.Classic.SpecialStateCards
{
    public partial class AuthErrorStateCardView : UserControl
    {
        public AuthErrorStateCardView()
        {
            // Builds the controls declared in the markup; elements are unavailable before this
            // call.
            this.InitializeComponent();
        }
    }
}
