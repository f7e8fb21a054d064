using System.Windows.Controls;

namespace Elvera.UI.Classic.RevisionPopup {
    /// <summary>
    /// Interaction logic for NoAlertsCard.xaml
    /// </summary>
    public partial class NoAlertsCard : UserControl {
        /// <summary>
        /// Builds the card from NoAlertsCard.xaml; named elements exist only afterwards.
        /// </summary>
        public NoAlertsCard() {
            InitializeComponent();
        }
    }
}
