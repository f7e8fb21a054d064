/*
 * Code-behind for the HeaderCardTitle user control; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace Elvera.UI.Classic.RevisionPopup.Controls
{
    public partial class HeaderCardTitle : UserControl
    {
        public HeaderCardTitle()
        {
            InitializeComponent();
        }
    }
}
