/*
 * WPF user control whose constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Elvera.UI.Classic.RevisionPopup.Controls
{
    public partial class OutcomeHeader : UserControl
    {
        public OutcomeHeader() => InitializeComponent();
    }
}
