using System.Windows.Controls;

namespace Elvera.UI.Classic.RevisionPopup {
    /// <summary>
    /// Interaction logic for LearnMoreCard.xaml
    /// </summary>
    public partial class LearnMoreCard : UserControl {
        /// <summary>
        /// Builds the card from LearnMoreCard.xaml; no code-behind logic beyond loading.
        /// </summary>
        public LearnMoreCard() {
            InitializeComponent();
        }
    }
}
