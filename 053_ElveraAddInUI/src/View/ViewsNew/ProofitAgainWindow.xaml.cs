using System;
using System.Windows;

namespace Elvera.AddIn.UI.View.ViewsNew
{
    /// <summary>
    /// Asked when this document was already sent for proofreading: Yes goes on to a new order.
    /// </summary>
    public partial class ProofitAgainWindow : Window
    {
        private Action onProofitAgain;

        public ProofitAgainWindow()
        {
            InitializeComponent();
        }

        public void SetViewModel(DateTime submittedDate, Action onProofitAgain)
        {
            SubmittedDate.Text = submittedDate.ToLocalTime().ToString("g");
            this.onProofitAgain = onProofitAgain;
        }

        private void Yes_Click(object sender, RoutedEventArgs e)
        {
            Close();
            onProofitAgain?.Invoke();
        }

        private void No_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
