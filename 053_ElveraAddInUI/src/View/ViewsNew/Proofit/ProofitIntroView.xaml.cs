using System.Windows.Controls;

namespace Elvera.AddIn.UI.View.ViewsNew.Proofit
{
    public partial class ProofitIntroView : UserControl
    {
        public ProofitIntroView()
        {
            this.InitializeComponent();
        }
    }
}
