using System.Windows.Controls;

namespace Elvera.UI.Classic.RevisionPopup {
    /// <summary>
    /// Interaction logic for Checkmark.xaml
    /// </summary>
    public partial class Checkmark : UserControl {
        /// <summary>
        /// Loads the visual tree from Checkmark.xaml; named elements stay null until this runs.
        /// </summary>
        public Checkmark() {
            InitializeComponent();
        }
    }
}
