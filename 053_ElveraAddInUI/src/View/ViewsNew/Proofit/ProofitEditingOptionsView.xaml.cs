using System.Windows.Controls;

namespace Elvera.AddIn.UI.View.ViewsNew.Proofit
{
    public partial class ProofitEditingOptionsView : UserControl
    {
        public ProofitEditingOptionsView()
        {
            this.InitializeComponent();
        }
    }
}
