using System.Windows;
using Elvera.AddIn.Interfaces;

namespace Elvera.AddIn.UI.View.ViewsNew
{
    /// <summary>
    /// Shown once a proofreading order is placed: when it is due and where the result is sent.
    /// </summary>
    public partial class ProofitReadyStatusWindow : Window
    {
        public ProofitReadyStatusWindow()
        {
            InitializeComponent();
        }

        public void SetPlaceOrderResult(IPlaceOrderSuccessResult placeOrderResult)
        {
            DataContext = placeOrderResult;
        }

        private void GotIt_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
