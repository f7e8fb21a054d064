using System.Windows.Controls;

namespace Elvera.Desktop.Main.UserInterface.Fluid
{
    /// <summary>
    /// The vertical bar beside an alert's text (a HighlightGroupVBarAlertViewModel), with its badge
    /// and teaser sticker.
    /// </summary>
    public partial class VBarView : UserControl
    {
        public VBarView()
        {
            InitializeComponent();
        }
    }
}
