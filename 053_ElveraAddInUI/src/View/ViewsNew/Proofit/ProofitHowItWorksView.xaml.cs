using System.Windows.Controls;

namespace Elvera.AddIn.UI.View.ViewsNew.Proofit
{
    public partial class ProofitHowItWorksView : UserControl
    {
        public ProofitHowItWorksView()
        {
            this.InitializeComponent();
        }
    }
}
