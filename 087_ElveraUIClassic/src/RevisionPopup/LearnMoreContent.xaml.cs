using System.Windows.Controls;

namespace Elvera.UI.Classic.RevisionPopup {
    /// <summary>
    /// Interaction logic for LearnMoreContent.xaml
    /// </summary>
    public partial class LearnMoreContent : UserControl {
        /// <summary>
        /// Loads LearnMoreContent.xaml; named parts are unavailable before this call.
        /// </summary>
        public LearnMoreContent() {
            InitializeComponent();
        }
    }
}
