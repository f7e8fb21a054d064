using System.Windows.Controls;

namespace Elvera.UI.Classic.RevisionPopup {
    /// <summary>
    /// Interaction logic for RandomizedNoAlertsCard.xaml
    /// </summary>
    public partial class RandomizedNoAlertsCard : UserControl {
        /// <summary>
        /// Loads RandomizedNoAlertsCard.xaml; constructor adds nothing beyond that.
        /// </summary>
        public RandomizedNoAlertsCard() {
            InitializeComponent();
        }
    }
}
