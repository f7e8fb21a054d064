using System.Windows.Controls;

namespace Elvera.Desktop.Main.UserInterface.InlineCard
{
    /// <summary>
    /// An alert's inline card, bound to an InlineAlertCardViewModel; the card window shows it.
    /// </summary>
    public partial class InlineAlertCardView : UserControl
    {
        public InlineAlertCardView()
        {
            InitializeComponent();
        }
    }
}
