using System.Windows.Controls;

namespace Elvera.UI.Classic.RevisionPopup {
    /// <summary>
    /// Interaction logic for StandWithUkraineCard.xaml
    /// </summary>
    public partial class StandWithUkraineCard : UserControl {
        /// <summary>
        /// Builds the card from StandWithUkraineCard.xaml; constructor adds nothing else.
        /// </summary>
        public StandWithUkraineCard() {
            InitializeComponent();
        }
    }
}
