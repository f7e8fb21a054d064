using System.Windows.Controls;

namespace Elvera.UI.Classic.RevisionPopup {
    /// <summary>
    /// Interaction logic for RevisionAlertCard.xaml
    /// </summary>
    public partial class RevisionAlertCard : UserControl {
        /// <summary>
        /// Loads RevisionAlertCard.xaml; named parts are null before this call.
        /// </summary>
        public RevisionAlertCard() {
            InitializeComponent();
        }
    }
}
