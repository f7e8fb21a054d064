/*
 * Code-behind for a user control whose only logic is loading its XAML-defined content when
 * constructed.
 */
using System.Windows.Controls;

namespace Elvera.UI.Classic.RevisionPopup {
    /// <summary>
    /// Interaction logic for RenderingErrorPlaceholder.xaml
    /// </summary>
    public partial class RenderingErrorPlaceholder : UserControl {

        public RenderingErrorPlaceholder() {
            InitializeComponent();
        }
    }
}
